/// <summary>
/// The fixture part of the fan-challenge details; fixtureId 0 means no fixture is scheduled.
/// </summary>
public class FanChallengePlayerFixtureData {
	public int fixtureId;
	public FanTeam playerTeam;
	public FanTeam opponentTeam;
	public int endTime;
	public int playerTeamPoints;
	public int opponentTeamPoints;
}
