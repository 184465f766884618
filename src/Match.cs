/// <summary>
/// One match being played: the time left in the current half and the goals of both sides.
/// </summary>
public class Match
{
	public MatchConfig matchConfig;
	public float time;
	public int playerNumGoals;
	public int opponentNumGoals;
	public int opponentTargetNumGoals;

	public Match(MatchConfig matchConfig)
	{
		this.matchConfig = matchConfig;
		opponentTargetNumGoals = matchConfig.matchData.opponentTargetNumGoals;
	}
}
