/*
 * Returns the flag sprite with the given name, or the first sprite when no name matches.
 */
using UnityEngine;

public class FlagHolder : MonoBehaviour
{
  public Sprite[] FlagSprites;

  public Sprite GetTeamSprite(string FlagId)
  {
    Sprite flagSprite = FlagSprites[0];
    foreach (Sprite sprite in FlagSprites)
    {
      if (sprite.name == FlagId)
      {
        flagSprite = sprite;
        break;
      }
    }
    return flagSprite;
  }
}
