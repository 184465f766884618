/*
 * Dresses a character for a fan team. It picks the face sprite whose name matches the team's skin
 * colour and the shirt sprite whose name matches its pattern, then applies contrasting shirt
 * colours from the team. The name arrays run parallel to the sprite arrays.
 */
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

  public void init(FanTeam characterTeam)
  {
    int faceIndex = 0;
    for (int index = 0; index < faceNames.Length; ++index)
    {
      // With no match the index stays 0, and with duplicate names the last one wins.
      if (characterTeam.menuSkinColour == faceNames[index])
        faceIndex = index;
    }
    character.sprite = faceSprites[faceIndex];
    int shirtIndex = 0;
    for (int index = 0; index < shirtNames.Length; ++index)
    {
      if (characterTeam.shirtPattern == shirtNames[index])
        shirtIndex = index;
    }
    shirtPattern.sprite = shirtSprites[shirtIndex];
    Color shirtColour = Color.white;
    Color patternColour = Color.white;
    characterTeam.getContrastingShirtColours(out shirtColour, out patternColour);
    shirtBase.color = shirtColour;
    shirtPattern.color = patternColour;
  }
}
