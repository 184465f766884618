/*
 * Fills one country row with a localised label and the flag sprite matched to the team id.
 */
using UnityEngine;

public class CountryListItem : MonoBehaviour
{
  public FlagHolder flagHolder;
  public SpriteRenderer flag;
  public TextMesh label;

  public void init(string text, string teamId)
  {
    label.text = StringsStore.retrieve(text);
    flag.sprite = flagHolder.GetTeamSprite(teamId);
  }
}
