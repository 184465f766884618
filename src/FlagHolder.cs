using UnityEngine;

public class FlagHolder : MonoBehaviour
{
  public Sprite[] FlagSprites;

  /// <summary>
  /// Returns the first sprite when no name matches; an empty array throws.
  /// </summary>
  public Sprite GetTeamSprite(string FlagId)
  {
    Sprite flagSprite = FlagSprites[0];
    foreach (Sprite flagSprite1 in FlagSprites)
    {
      if (flagSprite1.name == FlagId)
      {
        flagSprite = flagSprite1;
        break;
      }
    }
    return flagSprite;
  }
}
