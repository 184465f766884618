/// <summary>
/// A row of the fan-challenge fixture list; endTime counts while status is "in progress".
/// </summary>
public class FanChallengeFixtureData {
	public string opponentTeam;
	public string status;
	public long endTime;
}
