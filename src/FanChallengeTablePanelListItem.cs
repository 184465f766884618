/*
 * Fills one compact league row with the position, short name and wins, colouring the rank and name
 * red for the player's team and black for the others. The arrow shows up when previousPosition is
 * the larger number, down when it is smaller, and level when the two are equal.
 */
using UnityEngine;

public class FanChallengeTablePanelListItem : MonoBehaviour
{
  public TextMesh rank;
  public TextMesh team;
  public TextMesh score;
  public SpriteRenderer posSprite;
  public Sprite upSprite;
  public Sprite downSprite;
  public Sprite sameSprite;

  public void init(FanChallengeLeagueTableTeam teamData, bool isPlayerTeam)
  {
    rank.text = teamData.position.ToString();
    team.text = teamData.shortName;
    score.text = teamData.wins.ToString();
    if (isPlayerTeam)
      rank.color = team.color = Color.red;
    else
      rank.color = team.color = Color.black;

    if (teamData.previousPosition > teamData.position)
      posSprite.sprite = upSprite;
    else if (teamData.previousPosition < teamData.position)
      posSprite.sprite = downSprite;
    else
      posSprite.sprite = sameSprite;
  }
}
