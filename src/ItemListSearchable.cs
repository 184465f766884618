using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The fan teams of Resources/fanteams to choose from, one row each in a scroll, the player's
/// current team greyed. Choosing one stores it as the player's fan team and leaves as back does.
/// </summary>
public class ItemListSearchable : Menu {
	private const float ENTRY_SPACING = 100f;
	private const float LIST_TOP = 500f;
	private const float LIST_SIZE_Y = 1000f;

	private Scroll scrollPane;

	/// <summary>
	/// Builds the rows anew, so the owner calls it each time before showing the list.
	/// </summary>
	public override void init() {
		base.init();
		if (scrollPane != null) {
			Destroy(scrollPane.gameObject);
		}

		TextAsset asset = Resources.Load("fanteams", typeof(TextAsset)) as TextAsset;
		FanTeamData[] teams = JsonConvert.DeserializeObject<FanTeamData[]>(asset.text);
		FanTeam currentTeam = SettingsStore.retrieveFanTeam();

		scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent = transform;
		for (int i = 0; i < teams.Length; i++) {
			FanTeamListItem item = MenuManager.instance.instantiateFanTeamListItem();
			item.init(teams[i], this, currentTeam != null && currentTeam.name == teams[i].name);
			item.name = teams[i].name;
			item.transform.parent = scrollPane.transform;
			item.transform.localPosition = new Vector3(0f, i * -ENTRY_SPACING, -0.5f);
		}
		scrollPane.initList(LIST_TOP, ENTRY_SPACING * teams.Length, LIST_SIZE_Y);
	}

	public void onTeamSelected(FanTeamData team) {
		SettingsStore.storeSetting(SettingsIds.fcPlayerTeam, team.name);
		SettingsStore.storeSetting(SettingsIds.fcName, team.name);
		FanTeam fanTeam = SettingsStore.retrieveFanTeam();
		SettingsStore.storeSetting(SettingsIds.fcPrimaryColour, fanTeam.primaryColour);
		SettingsStore.storeSetting(SettingsIds.fcSecondaryColour, fanTeam.secondaryColour);
		backButton.click();
	}
}
