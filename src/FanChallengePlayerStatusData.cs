/// <summary>
/// A player's fan-challenge details from the server.
/// </summary>
public class FanChallengePlayerStatusData {
	public FanChallengePlayerData playerData;
	public FanChallengePlayerFixtureData fixtureData;
	public FanChallengeLeagueData leagueData;
	public string[] merchandise;
}
