/*
 * Fills one row of the full league table or of the champions list. Both modes set the rank, the
 * name and a count (wins or championships), and both tint the player's team green. League rows
 * also get a movement arrow and may get a divider sprite.
 */
using UnityEngine;

public class FanChallengeTableListItem : MonoBehaviour
{
  public CCText rank;
  public CCText team;
  public CCText score;
  public SpriteRenderer posSprite;
  public Sprite upSprite;
  public Sprite downSprite;
  public Sprite sameSprite;
  public SpriteRenderer progressRenderer;
  public Sprite progressDivider;

  public void init(FanChallengeLeagueTableTeam teamData, bool isPlayerTeam,bool isDivider)
  {
    this.rank.Text = teamData.position.ToString();
    this.team.Text = teamData.name;
    this.score.Text = teamData.wins.ToString();
    Color color;
    if (isPlayerTeam)
      color = StickUtil.greenColor;
    else
      color = Color.white;
    this.score.Color = this.team.Color = this.rank.Color = color;

    // A larger previous position number means the team climbed.
    if (teamData.previousPosition > teamData.position)
      posSprite.sprite = upSprite;
    else if (teamData.previousPosition < teamData.position)
      posSprite.sprite = downSprite;
    else
      posSprite.sprite = sameSprite;

    // Rows that are not dividers keep whatever sprite progressRenderer already has.
    if (isDivider)
      progressRenderer.sprite = progressDivider;
  }

  public void initChampion(FanChallengeChampionTeam championTeamData, bool isPlayerTeam)
  {
    rank.Text = championTeamData.position.ToString();
    team.Text = championTeamData.name;
    score.Text = championTeamData.champions.ToString();
    Color color;
    if (isPlayerTeam)
      color = StickUtil.greenColor;
    else
      color = Color.white;
    score.Color = team.Color = rank.Color = color;
    // initChampion reads no previous position, so the arrow object is hidden instead of being
    // given a sprite.
    posSprite.gameObject.SetActive(false);
  }
}
