/*
 * Makes new copies of the list-row and overlay prefabs held in its fields, each through one typed
 * method that hands its prefab to create. Callers reach it through the static instance, which
 * holds the most recently awoken manager until that manager is destroyed.
 */
using UnityEngine;

/// <summary>
/// Holds the prefabs of the menus' list rows and overlays and makes copies of them.
/// </summary>
public class MenuManager : MonoBehaviour {

	public static MenuManager instance { get; private set; }

	public CreditsListItem creditsListItem;
	public DisclaimerListItem disclaimerListItem;
	public FriendListItem friendListItem;
	public FanChallengeTableListItem fanChallengeTableListItem;
	public FanChallengeTableFixtureListItem fanChallengeTableFixtureListItem;
	public FanChallengeTablePanelListItem fanChallengeTablePanelListItem;
	public FanTeamListItem fanTeamListItem;
	public CountryListItem countryListItem;
	public FanChallengeListItem fanChallengeListItem;
	public WarningOkOverlay warningOkOverlay;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		// Cleared only while this is still the registered manager, so destroying an older manager
		// does not undo a newer one's registration from Awake.
		if (instance == this) {
			instance = null;
		}
	}

	public CreditsListItem instantiateCreditsListItem () {
		return create(creditsListItem);
	}

	public DisclaimerListItem instantiateDisclaimerListItem () {
		return create(disclaimerListItem);
	}

	public FriendListItem instantiateFriendListItem () {
		return create(friendListItem);
	}

	public FanChallengeTableListItem instantiateFanChallengeTableListItem () {
		return create(fanChallengeTableListItem);
	}

	public FanChallengeTableFixtureListItem instantiateFanChallengeTableFixtureListItem () {
		return create(fanChallengeTableFixtureListItem);
	}

	public FanChallengeTablePanelListItem instantiateFanChallengeTablePanelListItem () {
		return create(fanChallengeTablePanelListItem);
	}

	public FanTeamListItem instantiateFanTeamListItem () {
		return create(fanTeamListItem);
	}

	public CountryListItem instantiateCountryListItem () {
		return create(countryListItem);
	}

	public FanChallengeListItem instantiateFanChallengeListItem () {
		return create(fanChallengeListItem);
	}

	public WarningOkOverlay instantiateWarningOkOverlay () {
		return create(warningOkOverlay);
	}

	/// <summary>
	/// Copies the prefab's whole GameObject, children included, and returns the T component on the
	/// copy's root; the copy is given no parent, so the caller places it.
	/// </summary>
	private T create<T> (T prefab) where T : Component {
		return (Instantiate(prefab.gameObject) as GameObject).GetComponent<T>();
	}
}
