/*
 * Builds the league table, or a list of champion teams, under a scroll object it creates. init
 * clears any earlier pane, stores the league, finds the player's row and lays out one row per
 * team, 112 units apart, with divider rows marked. initChampions lays out champion rows and sizes
 * the scroll bounds from their count. Its player-row search still reads fanTable.
 * findPlayerTeamPosition reports the player's league position, or -1 when the team is absent.
 */
using UnityEngine;

public class FanChallengeTable : MonoBehaviour
{
  private const float ENTRY_SPACING = 112f;
  private Scroll scrollPane;
  private FanChallengeLeagueTable fanTable;
  private int playerTeamRow;
  private FanChallengeLeagueTableTeam[] teams;
  private bool hasRelegation;
  private float sizey = 177f;
  private float listSizeY = 800f;
  private float listTop = 500f;

  public void init(FanChallengeLeagueTable table, bool canBeRelegated)
  {
    // Destroying the old pane first keeps repeated init calls from stacking rows.
    if (scrollPane != null)
      clear();
    fanTable = table;
    teams = table.teams;
    hasRelegation = canBeRelegated;
    // The league table gets no scroll bounds, so Scroll.init is not called for it.
    createScrollPane(false);
    createPanelTable();
  }

  /// <summary>
  /// createScrollPane still finds playerTeamRow in fanTable, so init must have run before this or
  /// fanTable is null.
  /// </summary>
  public void initChampions(FanChallengeChampionTeam[] championTeams)
  {
    createScrollPane(true, championTeams.Length);
    // Highlights the champion with the name of the player's fan team.
    string playerTeamName = SettingsStore.retrieveFanTeam().name;
    for (int index = 0; index < championTeams.Length; ++index)
    {
      bool isPlayerTeam = championTeams[index].name == playerTeamName ? true : false;
      FanChallengeTableListItem instance = MenuManager.instance.instantiateFanChallengeTableListItem();
      instance.initChampion(championTeams[index], isPlayerTeam);
      instance.transform.parent = scrollPane.transform;
      instance.transform.localPosition = new Vector3(0.0f, index * ENTRY_SPACING * -1f, -0.5f);
    }
  }

  private void createScrollPane(bool enableScroll, int rowCount = 0)
  {
    findPlayerTeam();
    scrollPane = new GameObject("scroll").AddComponent<Scroll>();
    scrollPane.transform.parent = transform;
    scrollPane.transform.localPosition = new Vector3(-225f, listTop, 0.0f);
    if (!enableScroll)
      return;
    // The scroll bounds hold the rows drawn, ENTRY_SPACING apart.
    Rect offScreenRect = new Rect(-Dimensions.screenWidth * 0.5f, -ENTRY_SPACING * rowCount, Dimensions.screenWidth, ENTRY_SPACING * rowCount);
    // With listTop 500 and listSizeY 800, the visible window spans y -300 to 500. For 10
    // champions, the content rect above spans -1120 to 0.
    Rect screenRect = new Rect(-Dimensions.screenWidth * 0.5f, listTop - listSizeY, Dimensions.screenWidth, listSizeY);
    scrollPane.init(scrollPane.gameObject, offScreenRect, screenRect);
  }

  private void createPanelTable()
  {
    for (int index = 0; index < teams.Length; ++index)
    {
      var isDivider = false;
      // The first row gets the divider sprite and, with relegation, so does the third from last.
      // With 10 teams that is rows 0 and 7.
      if (index == 0 || (hasRelegation && index == teams.Length - 3))
        isDivider = true;
      bool isPlayerTeam = index == playerTeamRow ? true : false;
      FanChallengeTableListItem instance = MenuManager.instance.instantiateFanChallengeTableListItem();
      instance.init(fanTable.teams[index], isPlayerTeam, isDivider);
      instance.transform.parent = scrollPane.transform;
      instance.transform.localPosition = new Vector3(0.0f, index * ENTRY_SPACING * -1f, -0.5f);
    }
  }

  private void findPlayerTeam()
  {
    int id = SettingsStore.retrieveFanTeam().id;
    FanChallengeLeagueTableTeam[] teamArray = fanTable.teams;
    // When no id matches, the player's row defaults to 0, so the first row is highlighted. With a
    // duplicate id, the last match wins.
    playerTeamRow = 0;
    for (int index = 0; index < teamArray.Length; ++index)
    {
      if (teamArray[index].id == id)
        playerTeamRow = index;
    }
  }

  public int findPlayerTeamPosition()
  {
    // Returns the team's stored position field, not its row index.
    int position = -1;
    int id = SettingsStore.retrieveFanTeam().id;
    FanChallengeLeagueTableTeam[] teamArray = fanTable.teams;
    for (int index = 0; index < teamArray.Length; ++index)
    {
      if (teamArray[index].id == id)
        position = teamArray[index].position;
    }
    return position;
  }

  public void clear()
  {
    if (scrollPane == null)
      return;
    // The rows are children of the pane, so destroying the pane removes them all.
    Destroy(scrollPane.gameObject);
  }
}
