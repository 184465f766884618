/// <summary>
/// A ranked team: its position, its name and its champions count.
/// </summary>
public class FanChallengeChampionTeam {
	public int position;
	public string name;
	public int champions;
}
