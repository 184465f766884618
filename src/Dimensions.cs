using UnityEngine;

/// <summary>
/// Sizes in the units of the game's cameras, which show displayHeight units from the bottom of the
/// screen to the top whatever its pixels; the width follows the screen's shape.
/// </summary>
public static class Dimensions {

	/// <summary>
	/// A screen this many inches across or more (diagonal) is a tablet's.
	/// </summary>
	private const float tabletInches = 6.5f;

	public static float displayHeight {
		get {
			return 1536;
		}
	}

	public static float displayWidth {
		get {
			return displayHeight * Screen.width / Screen.height;
		}
	}

	public static float screenWidth {
		get {
			return displayWidth;
		}
	}

	public static bool isTablet {
		get {
			float dpi = Screen.dpi == 0 ? 96f : Screen.dpi;
			return new Vector2(Screen.width, Screen.height).magnitude / dpi >= tabletInches;
		}
	}
}
