/// <summary>
/// The player part of the fan-challenge details.
/// </summary>
public class FanChallengePlayerData {
	public FanTeam fanTeam;
	public float level;
}
