/// <summary>
/// One World Domination level from matches.json: the opponent, the goals it aims to score, and
/// each half's keeper values, formation and camera. gkSideSpeed, gkSpeed and gkDiveLength hold the
/// current half's values, which the controller copies in and the goalkeeper reads.
/// </summary>
public class MatchData
{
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
