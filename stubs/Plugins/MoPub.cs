// Stand-in for the MoPub ads plug-in: no ad network is reached; it records the ads asked for. A
// requested interstitial counts as loaded; showing it records its ad unit and dismisses it at once.
using System;
using System.Collections.Generic;

public static class MoPub {
	/// <summary>
	/// The ad unit of the banner on show, null while none is.
	/// </summary>
	public static string bannerAdUnitId;

	/// <summary>
	/// The ad units of the interstitials shown, oldest first.
	/// </summary>
	public static List<string> shownInterstitials = new List<string>();

	private static string loadedInterstitial;

	public static event Action onInterstitialDismissedEvent;

	public static void createBanner(string adUnitId) {
		bannerAdUnitId = adUnitId;
	}

	public static void requestInterstitialAd(string adUnitId) {
		loadedInterstitial = adUnitId;
	}

	public static bool isInterstitialReady() {
		return loadedInterstitial != null;
	}

	public static void showInterstitialAd(string adUnitId) {
		loadedInterstitial = null;
		shownInterstitials.Add(adUnitId);
		if (onInterstitialDismissedEvent != null) {
			onInterstitialDismissedEvent();
		}
	}
}
