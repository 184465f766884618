using UnityEngine;
using System.Collections;

/// <summary>
/// Every merchandise item in the player's fan team, the unlocked ones drawn, in a scroll; tapping
/// an item opens the info panel on it.
/// </summary>
public class MerchandiseMenu : Menu {
	private const int COLUMNS = 3;
	private const float ENTRY_SPACING = 250f;
	private const float LIST_TOP = 500f;
	private const float LIST_SIZE_Y = 1000f;

	public Scroll scroll;
	public MerchandiseItemInfoPanel infoPanel;

	/// <summary>
	/// The items are made anew each time the screen shows, as the unlocked keys may have changed.
	/// </summary>
	public override IEnumerator tweenIn () {
		for (int n = scroll.transform.childCount - 1; n >= 0; n--) {
			Destroy(scroll.transform.GetChild(n).gameObject);
		}
		string[] keys = MerchandiseManager.instance.merchKeys;
		string[] unlocked = (SettingsStore.retrieveSetting<string>(SettingsIds.fcUnlockedMerchandise) ?? string.Empty).Split(',');
		FanTeam team = SettingsStore.retrieveFanTeam();
		for (int i = 0; i < keys.Length; i++) {
			MerchandiseItem item = MerchandiseManager.instance.createMerchItemForKey(keys[i]);
			item.init(team, System.Array.IndexOf(unlocked, keys[i]) >= 0, keys[i], infoPanel);
			item.transform.parent = scroll.transform;
			item.transform.localPosition = new Vector3((i % COLUMNS - 1) * ENTRY_SPACING, i / COLUMNS * -ENTRY_SPACING, -0.5f);
		}
		int rows = (keys.Length + COLUMNS - 1) / COLUMNS;
		scroll.initList(LIST_TOP, ENTRY_SPACING * rows, LIST_SIZE_Y);
		yield break;
	}
}
