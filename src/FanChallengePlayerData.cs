using UnityEngine;

/// <summary>
/// The player part of the fan-challenge details.
/// </summary>
public class FanChallengePlayerData {
	public FanTeam fanTeam;
	public float level;

	/// <summary>
	/// The whole part of a level is the player's level, its tenths the filled segments of the rank
	/// wheel: 3.4 is level 3 with 4 segments.
	/// </summary>
	public static void parseLevel(float value, ref int level, ref int rankProgress) {
		int tenths = Mathf.FloorToInt(value * 10f + 0.01f);
		level = tenths / 10;
		rankProgress = tenths % 10;
	}
}
