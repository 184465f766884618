using UnityEngine;

/// <summary>
/// Small helpers shared by the menus and the game.
/// </summary>
public static class StickUtil {

	/// <summary>
	/// The highlight of the player's own row in the ranking lists.
	/// </summary>
	public static Color greenColor = new Color(0.47f, 0.8f, 0.2f);

	/// <summary>
	/// A half-second tween of target to the world position, for a GoTweenFlow.
	/// </summary>
	public static GoTween createPosTween (Transform target, Vector3 position) {
		return new GoTween(target, 0.5f, position);
	}

	/// <summary>
	/// The colour of a hex string of red, green and blue such as "00A859".
	/// </summary>
	public static Color hexToColor (string hex) {
		int rgb = System.Convert.ToInt32(hex, 16);
		return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
	}

	/// <summary>
	/// Seconds since 1 January 1970, UTC.
	/// </summary>
	public static long getUnixEpochNow () {
		return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Seconds left as hours and minutes, "05:05", and the seconds, "05:05:09", when asked; days
	/// come first when there are any, "2D 05:05:09". A time already past shows as zero.
	/// </summary>
	public static string formatFanChallengeTime (long seconds, bool showSeconds) {
		seconds = System.Math.Max(seconds, 0);
		long days = seconds / 86400;
		string text = (days > 0 ? days + "D " : "") + (seconds / 3600 % 24).ToString("00") + ":" + (seconds / 60 % 60).ToString("00");
		if (showSeconds) {
			text += ":" + (seconds % 60).ToString("00");
		}
		return text;
	}

	/// <summary>
	/// Draws the plane through position with that normal for the editor's scene view: two crossed
	/// lines in it and its normal.
	/// </summary>
	public static void debugDrawPlane (Vector3 position, Vector3 normal) {
		Vector3 side = Vector3.Cross(normal, Mathf.Abs(normal.z) < 0.9f ? Vector3.forward : Vector3.up).normalized;
		Vector3 other = Vector3.Cross(normal.normalized, side);
		Debug.DrawRay(position - side, side * 2f, Color.green);
		Debug.DrawRay(position - other, other * 2f, Color.green);
		Debug.DrawRay(position, normal, Color.red);
	}

	/// <summary>
	/// Asked at half time, before the match is counted in numberOfGames: whether its end will be
	/// followed by an interstitial, so that one is loaded in time.
	/// </summary>
	public static bool willShowInterstitial () {
		return (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) + 1) % gamesPerInterstitial == 0;
	}

	/// <summary>
	/// Asked after the match is counted: an interstitial follows every second match.
	/// </summary>
	public static bool shouldShowInterstitial () {
		int games = SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames);
		return games > 0 && games % gamesPerInterstitial == 0;
	}

	private const int gamesPerInterstitial = 2;
}
