using UnityEngine;

/// <summary>
/// The countries of Resources/teams to choose from, one row each in a scroll: the flag and the
/// name. Tapping a row (its Button) stores it as the player's country and leaves as back does.
/// </summary>
public class ChangeCountryMenu : Menu {
	private const float ENTRY_SPACING = 100f;
	private const float LIST_TOP = 500f;
	private const float LIST_SIZE_Y = 1000f;

	public override void init() {
		base.init();
		TeamConfig[] teams = TeamsStore.retrieveAllTeams();

		Scroll scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent = transform;
		for (int i = 0; i < teams.Length; i++) {
			string country = teams[i].id;
			CountryListItem item = MenuManager.instance.instantiateCountryListItem();
			item.init(country, country);
			item.name = country;
			item.transform.parent = scrollPane.transform;
			item.transform.localPosition = new Vector3(0f, i * -ENTRY_SPACING, -0.5f);
			item.GetComponent<Button>().click = () => onCountrySelected(country);
		}
		scrollPane.initList(LIST_TOP, ENTRY_SPACING * teams.Length, LIST_SIZE_Y);
	}

	private void onCountrySelected(string country) {
		SettingsStore.storeSetting(SettingsIds.country, country);
		backButton.click();
	}
}
