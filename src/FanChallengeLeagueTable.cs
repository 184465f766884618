/// <summary>
/// The fan-challenge league table, one row per team, shown by FanChallengeTable.
/// </summary>
public class FanChallengeLeagueTable {
	public FanChallengeLeagueTableTeam[] teams;
}
