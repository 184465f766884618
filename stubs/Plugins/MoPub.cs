/// <summary>
/// Stand-in for the MoPub ads plug-in: no ad network is reached; it records the ads asked for.
/// </summary>
public static class MoPub {
	/// <summary>
	/// The ad unit of the banner on show, null while none is.
	/// </summary>
	public static string bannerAdUnitId;

	public static void createBanner(string adUnitId) {
		bannerAdUnitId = adUnitId;
	}
}
