/// <summary>
/// A World Domination level (Resources/matches.json): the opponent, the goals to beat and each
/// half's keeper, formation and camera. The game copies the current half's keeper values into
/// gkSideSpeed, gkSpeed and gkDiveLength.
/// </summary>
public class MatchData {
	public string matchId;
	public int index;
	public string opponentTeam;
	public int opponentTargetNumGoals;
	public float firstHalfGKSideSpeed;
	public float firstHalfGKSpeed;
	public float firstHalfGKDiveLength;
	public int firstHalfFormationId;
	public int firstHalfCameraId;
	public float secondHalfGKSideSpeed;
	public float secondHalfGKSpeed;
	public float secondHalfGKDiveLength;
	public int secondHalfFormationId;
	public int secondHalfCameraId;
	public float gkSideSpeed;
	public float gkSpeed;
	public float gkDiveLength;
}
