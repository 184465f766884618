/*
 * Fills one score row with the position, the localised country name, the goals grouped by the
 * current culture, and the flag. The player's team gets green rank and name text, while other
 * teams get white.
 */
using System.Globalization;
using UnityEngine;

public class FanChallengeListItem : MonoBehaviour
{
  public TextMesh rank;
  public TextMesh team;
  public TextMesh score;
  public SpriteRenderer flag;
  public SpriteRenderer change;
  private string up = "10_place_up_hd";
  private string down = "10_place_down_hd";
  private string same = "10_place_same_hd";

  public void init(FanChallengeScoreData scoreData, bool isPlayerTeam, FlagHolder flagHolder)
  {
    this.rank.text = scoreData.position.ToString();
    this.team.text = StringsStore.retrieve(scoreData.country);
    this.score.text = scoreData.goals.ToString("N0",CultureInfo.CurrentCulture);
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
    this.flag.sprite = flagHolder.GetTeamSprite(scoreData.country);

    // A positive change picks the up arrow, a negative change the down arrow, and zero the level
    // one. Each call loads the sprite from Resources/Menus.
    if (scoreData.change > 0)
      this.change.sprite = Resources.Load("Menus/" + up, typeof (Sprite)) as Sprite;
    else if (scoreData.change < 0)
      this.change.sprite = Resources.Load("Menus/" + down, typeof (Sprite)) as Sprite;
    else
      this.change.sprite = Resources.Load("Menus/" + same, typeof (Sprite)) as Sprite;
  }
}
