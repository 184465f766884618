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
}
