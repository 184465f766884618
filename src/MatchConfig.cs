/// <summary>
/// What a match is played with: the level's data from MatchesStore and the player's boots.
/// </summary>
public class MatchConfig
{
	public MatchData matchData;
	public int worldDomIndex;
	public string matchId;
	public BootsData bootsData;

	public MatchConfig(MatchData matchData, BootsData bootsData)
	{
		this.matchData = matchData;
		this.bootsData = bootsData;
		worldDomIndex = matchData.index;
		matchId = matchData.matchId;
	}
}
