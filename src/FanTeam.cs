using UnityEngine;

/// <summary>
/// A fan team; colours are hex strings.
/// </summary>
public class FanTeam {
	public int id;
	public string name;
	public string primaryColour;
	public string secondaryColour;
	public string menuSkinColour;
	public string shirtPattern;

	/// <summary>
	/// The primary colour, or the secondary one when the primary is close to the given colour.
	/// </summary>
	public Color getContrastingColour(Color other) {
		Color primary = StickUtil.hexToColor(primaryColour);
		return isClose(primary, other) ? StickUtil.hexToColor(secondaryColour) : primary;
	}

	/// <summary>
	/// The primary colour for the shirt and the secondary for its pattern; a secondary close to the
	/// primary gives way to black on a light shirt or white on a dark one.
	/// </summary>
	public void getContrastingShirtColours(out Color shirt, out Color pattern) {
		shirt = StickUtil.hexToColor(primaryColour);
		pattern = StickUtil.hexToColor(secondaryColour);
		if (isClose(shirt, pattern)) {
			pattern = shirt.r + shirt.g + shirt.b > 1.5f ? Color.black : Color.white;
		}
	}

	private static bool isClose(Color a, Color b) {
		return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) < 0.3f;
	}
}
