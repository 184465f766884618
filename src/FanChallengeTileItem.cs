/*
 * Fills a score tile with the position, the short name of the team found by the country id, and
 * the goals grouped by the current culture. The rank and name are green for the player's team and
 * white for other teams.
 */
using System.Globalization;
using UnityEngine;

public class FanChallengeTileItem : MonoBehaviour
{
  public TextMesh rank;
  public TextMesh team;
  public TextMesh score;

  public void init(FanChallengeScoreData scoreData, bool isPlayerTeam, FlagHolder flagHolder)
  {
    this.rank.text = scoreData.position.ToString();
    this.team.text = TeamsStore.retrieveTeamById(scoreData.country).shortName;
    this.score.text = scoreData.goals.ToString("N0", CultureInfo.CurrentCulture);
    if (isPlayerTeam)
    {
      this.rank.color = StickUtil.greenColor;
      this.team.color = StickUtil.greenColor;
    }
    else
    {
      this.rank.color = Color.white;
      this.team.color = Color.white;
    }
  }
}
