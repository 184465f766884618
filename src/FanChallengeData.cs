/// <summary>
/// A fan-challenge score list from the server with the asking player's goals.
/// </summary>
public class FanChallengeData {
	public FanChallengeScoreData[] scores;
	public int goals;
}
