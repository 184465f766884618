/// <summary>
/// A World Domination result: posted to the server and kept as the level's record.
/// </summary>
public class WorldDomScoreData {
	public int playerId;
	public string country;
	public string id;
	public int index;
	public int playerGoals;
	public int opponentGoals;
	public bool won;
	public int stars;
}
