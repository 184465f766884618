/// <summary>
/// One row of a fan-challenge score list from the server: a country's goals and its change of place.
/// </summary>
public class FanChallengeScoreData {
	public int position;
	public string country;
	public int goals;
	public int change;
}
