/// <summary>
/// The league part of the fan-challenge details.
/// </summary>
public class FanChallengeLeagueData {
	public string name;
	public FanChallengeLeagueTable table;
}
