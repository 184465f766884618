/*
 * Shows a player card before a match, with the name, the supported team, a level title and a rank
 * wheel made of segment sprites. The public init fills the wheel at once.
 * initWithoutFillingRankWheel leaves the wheel for a later fillRankWheel call, which can reveal
 * the segments one by one through a coroutine. showAvatarForTeam uses the avatar name that init
 * stored.
 */
using System.Collections;
using UnityEngine;

public class FanChallengePreMatchPlayer : MonoBehaviour
{
  public TextMesh nameField;
  public TextMesh levelField;
  public TextMesh supportField;
  public TextMesh teamField;
  public TextMesh rankField;
  public SpriteRenderer rankRenderer;
  public Sprite[] rankLevels;
  public bool isOpponent;
  public AvatarShowOpponent avatarShow;
  private string avatarName;
  private int rankLevel;
  private int rankProgress;

  /// <summary>
  /// init stores the avatar name, which is null before it.
  /// </summary>
  public bool isInitialised() => avatarName != null;

  public void init(string name, float level, string avatar, string team, Color textColour) => init(name, level, avatar, team, textColour, fillRankWheelImmediately: true);

  public void initWithoutFillingRankWheel(string name, float level, string avatar, string team, Color textColour) => init(name, level, avatar, team, textColour, fillRankWheelImmediately: false);

  private void init(string name, float level, string avatar, string team, Color textColour, bool fillRankWheelImmediately)
  {
    nameField.text = name.ToUpper();
    teamField.text = team.ToUpper();
    nameField.color = textColour;
    teamField.color = textColour;
    avatarName = avatar;
    supportField.text = StringsStore.retrieve("fcSupports") + ":";
    teamField.text = team.ToUpper();
    // Sets rankLevel, which picks the title string and the number on the wheel, and rankProgress,
    // the number of wheel segments.
    FanChallengePlayerData.parseLevel(level, ref rankLevel, ref rankProgress);
    levelField.text = StringsStore.retrieve("fcLevel" + rankLevel).ToUpper();
    if (!fillRankWheelImmediately)
      return;
    fillRankWheel(0f);
  }

  public void showAvatarForTeam(FanTeam opponentTeam) => avatarShow.init(avatarName, opponentTeam);

  public void clearRankWheel() => rankRenderer.sprite = null;

  public void fillRankWheel(float pauseBetweenSegments)
  {
    var performingAnimation = false;

    // The animation needs a renderer, a positive pause and an active object, because a coroutine
    // can't start on an inactive GameObject. In any other case the wheel is set in one step.
    if (rankRenderer != null && pauseBetweenSegments > 0f)
    {
      if(gameObject.activeSelf)
      {
        StartCoroutine(fillRankWheelCR(pauseBetweenSegments));
        performingAnimation = true;
      }
      else
      {
        Debug.LogWarning($"Can't fill rank wheel slowly because {gameObject.name} isn't active, so doing it immediately");
      }
    }

    if(!performingAnimation)
    {
      if (rankRenderer != null)
      {
        rankRenderer.sprite = null;
        // Progress 3 shows rankLevels[2], the same last frame the coroutine ends on. Zero progress
        // leaves the wheel empty.
        if (rankProgress > 0)
          rankRenderer.sprite = rankLevels[rankProgress - 1];
      }

      if (rankField != null)
        rankField.text = rankLevel.ToString();
    }

  }

  public IEnumerator fillRankWheelCR(float pauseBetweenSegments)
  {
    // clear wheel
    rankRenderer.sprite = null;
    // Each pause swaps in the next sprite. With progress 3 and a pause of 0.2 the wheel is
    // complete after 0.6 seconds, and then the rank number appears.
    for (int i = 0; i < rankProgress; ++i)
    {
      yield return new WaitForSeconds(pauseBetweenSegments);
      rankRenderer.sprite = rankLevels[i];
    }
    rankField.text = rankLevel.ToString();
    yield return null;
  }
}
