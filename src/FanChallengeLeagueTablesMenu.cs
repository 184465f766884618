using UnityEngine;
using System.Collections;

/// <summary>
/// The whole table of the player's league, from the player's details asked of the server.
/// </summary>
public class FanChallengeLeagueTablesMenu : Menu {

	public FanChallengeTable table;

	/// <summary>
	/// Each time the screen shows, the table empties and the details are asked afresh; it stays
	/// empty while they load and when the server can't be reached. The details hold no relegation,
	/// so the table has no relegation divider.
	/// </summary>
	public override IEnumerator tweenIn () {
		table.clear();
		GarteNoLogin sportsLogin = new GarteNoLogin();
		sportsLogin.retrieveFanChallengePlayerDetails(SettingsStore.retrieveSetting<int>(SettingsIds.playerId));
		sportsLogin.retrieveFanChallengePlayerDetailsComplete += details => table.init(details.leagueData.table, false);
		yield break;
	}
}
