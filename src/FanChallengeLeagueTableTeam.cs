/// <summary>
/// One team's row of a league table: places, names and wins.
/// </summary>
public class FanChallengeLeagueTableTeam {
	public int id;
	public int position;
	public int previousPosition;
	public string name;
	public string shortName;
	public int wins;
}
