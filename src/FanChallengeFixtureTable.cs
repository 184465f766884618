/*
 * Builds a vertical list of fixture rows under listTL and turns them into one line of text for a
 * social message. init stores the data, destroys rows left by an earlier call, then instantiates
 * one row per fixture, 116 units apart. getFixturesForSocialMessage reads the text the rows
 * display, so init must have run before it.
 */
using System.Text;
using UnityEngine;

public class FanChallengeFixtureTable : MonoBehaviour
{
  private const float ENTRY_SPACING = 116f;
  public Transform listTL;
  private FanChallengeFixtureData[] fixtures;
  private FanChallengeTableFixtureListItem[] fixtureItems;

  public void init(FanChallengeFixtureData[] fixtureData)
  {
    fixtures = fixtureData;
    if (fixtureItems != null)
      removeFixtures();
    createFixtureTable();
  }

  private void createFixtureTable()
  {
    fixtureItems = new FanChallengeTableFixtureListItem[fixtures.Length];
    for (int index = 0; index < fixtures.Length; ++index)
    {
      FanChallengeTableFixtureListItem fixtureListItem = MenuManager.instance.instantiateFanChallengeTableFixtureListItem();
      fixtureListItem.init(fixtures[index]);
      fixtureListItem.transform.parent = listTL;
      fixtureListItem.transform.localPosition = new Vector3(0.0f, index * ENTRY_SPACING * -1f, -0.5f);
      fixtureItems[index] = fixtureListItem;
    }
  }

  public string getFixturesForSocialMessage()
  {
    StringBuilder stringBuilder = new StringBuilder();
    bool isFirst = true;
    foreach (FanChallengeTableFixtureListItem fixtureItem in fixtureItems)
    {
      if (!isFirst)
        stringBuilder.Append(", ");
      // A visible clock marks a fixture in progress, and its name is written in capitals with no
      // status. Other fixtures add their status in brackets unless it equals the localised pending
      // text.
      if (fixtureItem.clock.gameObject.activeSelf)
        stringBuilder.Append(fixtureItem.itemName.Text.ToUpper());
      else
      {
        stringBuilder.Append(fixtureItem.itemName.Text);
        if (fixtureItem.info.Text != StringsStore.retrieve("fcPending"))
        {
          stringBuilder.Append(" (");
          stringBuilder.Append(fixtureItem.info.Text);
          stringBuilder.Append(")");
        }
      }
      isFirst = false;
    }
    stringBuilder.Append(". ");
    return stringBuilder.ToString();
  }

  public void removeFixtures()
  {
    if (fixtureItems == null)
      return;
    for (int index = 0; index < fixtureItems.Length; ++index)
      Destroy(fixtureItems[index].gameObject);
    // The empty array makes a later getFixturesForSocialMessage return only ". ".
    fixtureItems = new FanChallengeTableFixtureListItem[0];
  }
}
