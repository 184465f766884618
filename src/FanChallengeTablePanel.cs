/*
 * Shows a four-row excerpt of the league table around the player's team, with rows placed 68 units
 * apart in listHolder. findPlayerTeam chooses where the window starts, then createPanelTable
 * instantiates the rows. init runs both in that order.
 */
using UnityEngine;

public class FanChallengeTablePanel : MonoBehaviour
{
  private const int TABLE_DISPLAY_LENGTH = 4;
  private const float ENTRY_SPACING = 68f;
  public Transform listHolder;
  private FanChallengeLeagueTable fanTable;
  private int playerTeamRow;
  private int startIndex;

  public void init(FanChallengeLeagueTable table)
  {
    fanTable = table;
    findPlayerTeam();
    createPanelTable();
  }

  private void findPlayerTeam()
  {
    int id = SettingsStore.retrieveFanTeam().id;
    FanChallengeLeagueTableTeam[] teamArray = fanTable.teams;
    playerTeamRow = 0;
    for (int index = 0; index < teamArray.Length; ++index)
    {
      if (teamArray[index].id == id)
        playerTeamRow = index;
    }
    // For player rows 0 to 2, the window starts at the top. Near the end, it is pinned to the last
    // four rows. Otherwise the player is third. With 10 teams, row 1 shows rows 0 to 3, row 5
    // shows 3 to 6, and row 8 shows 6 to 9.
    if (playerTeamRow < 3)
      startIndex = 0;
    else if (playerTeamRow + TABLE_DISPLAY_LENGTH - 1 >= teamArray.Length)
      startIndex = teamArray.Length - TABLE_DISPLAY_LENGTH;
    else
      startIndex = playerTeamRow - 2;
  }

  private void createPanelTable()
  {
    for (int index = startIndex; index < startIndex + TABLE_DISPLAY_LENGTH; ++index)
    {
      bool isPlayerTeam = index == playerTeamRow ? true : false;
      FanChallengeTablePanelListItem instance = MenuManager.instance.instantiateFanChallengeTablePanelListItem();
      instance.init(fanTable.teams[index], isPlayerTeam);
      instance.transform.parent = listHolder.transform;
      instance.transform.localPosition = new Vector3(0.0f, (index - startIndex) * ENTRY_SPACING * -1f, -0.5f);
    }
  }
}
