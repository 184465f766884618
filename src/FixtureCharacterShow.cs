using UnityEngine;

public class FixtureCharacterShow : MonoBehaviour
{
  public SpriteRenderer character;
  public SpriteRenderer shirtPattern;
  public SpriteRenderer shirtBase;
  public string[] faceNames;
  public Sprite[] faceSprites;
  public string[] shirtNames;
  public Sprite[] shirtSprites;

  /// <summary>
  /// Unmatched skin colour or shirt pattern names fall back to index 0, so both name and sprite
  /// arrays need entries and matching order.
  /// </summary>
  public void init(FanTeam characterTeam)
  {
    string menuSkinColour = characterTeam.menuSkinColour;
    int index1 = 0;
    for (int index2 = 0; index2 < faceNames.Length; ++index2)
    {
      if (menuSkinColour == faceNames[index2])
        index1 = index2;
    }
    character.sprite = faceSprites[index1];
    int index3 = 0;
    for (int index4 = 0; index4 < shirtNames.Length; ++index4)
    {
      if (characterTeam.shirtPattern == shirtNames[index4])
        index3 = index4;
    }
    Sprite shirtSprite = shirtSprites[index3];
    shirtPattern.sprite = shirtSprite;
    Color color1 = Color.white;
    Color color2 = Color.white;
    // The team decides which of its colours contrast; the first fills the shirt base and the
    // second the pattern.
    characterTeam.getContrastingShirtColours(out color1, out color2);
    shirtBase.color = color1;
    shirtPattern.color = color2;
  }
}
