using UnityEngine;
using System.Collections;

/// <summary>
/// The start of the Menus scene: inits the menus, shows the settings menu and moves between the
/// screens that the menus' buttons lead to.
/// </summary>
public class App : MonoBehaviour {

	public static App instance { get; private set; }

	public GarteNoMain settingsMenu;
	public GarteNoCredits creditsMenu;
	public GarteNoDisclaimer disclaimerMenu;
	public GarteNoHowTo howToMenu;
	public Menu mainMenu;
	public ChangeCountryMenu changeCountryMenu;
	public ItemListSearchable changeFanTeamMenu;
	public Button playButton;
	public Button fanChallengeButton;
	public FanChallengeFixtureMenu fanChallengeMenuPrefab;
	public FanChallengePreMatchMenu fanChallengePreMatchMenu;
	public FanChallengeLeagueTablesMenu fanChallengeLeagueTablesMenu;
	public MerchandiseMenu merchandiseMenu;
	public Menu fanChallengeFanRankMenu;
	public SpriteRenderer menuBackground;
	public SpriteRenderer menuBackgroundDetail;
	public MainMenuFanChallengeTile fanChallengeTile;
	public Menu rankingsMenu;
	public WorldDomRankingMenuAllTime rankingAllTime;
	public WorldDomRankingMenuLastWeek rankingLastWeek;

	private const string bannerAdUnitId = "fanChallengeBanner";

	private Menu currentMenu;
	private FanChallengeFixtureMenu fanChallengeMenu;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	void Start () {
		settingsMenu.init();
		creditsMenu.init();
		disclaimerMenu.init();
		howToMenu.init();
		foreach (Menu menu in new Menu[] { mainMenu, changeCountryMenu, changeFanTeamMenu, rankingsMenu }) {
			menu.init();
			menu.setActive(false);
		}
		foreach (Menu menu in new Menu[] { fanChallengePreMatchMenu, fanChallengeLeagueTablesMenu, merchandiseMenu, fanChallengeFanRankMenu }) {
			menu.init();
			menu.setActive(false);
			menu.backButton.click = () => showMenu(fanChallengeMenu);
		}

		settingsMenu.onAboutUsButtonClick = () => showMenu(creditsMenu);
		settingsMenu.onDisclaimerButtonClick = () => showMenu(disclaimerMenu);
		settingsMenu.onHowToButtonClick = () => showMenu(howToMenu);
		settingsMenu.onHelpButtonClick = () => Application.OpenURL(AppConfig.supportUrl);
		settingsMenu.onMoreGamesButtonClick = () => Application.OpenURL(AppConfig.moreGamesUrl);
		settingsMenu.onChangeCountryButtonClick = () => showMenu(changeCountryMenu);
		settingsMenu.onChangeFanTeamButtonClick = () => {
			changeFanTeamMenu.init();
			showMenu(changeFanTeamMenu);
		};
		changeFanTeamMenu.backButton.click = () => showMenu(settingsMenu);
		changeCountryMenu.backButton.click = () => {
			// The home tile frames the week around the player's country, which may have changed.
			fanChallengeTile.init();
			showMenu(settingsMenu);
		};
		fanChallengeButton.setText(StringsStore.retrieve("fanChallenge"));
		fanChallengeButton.click = () => StartCoroutine(showFanChallenge());
		settingsMenu.onBackButtonClick = () => showMenu(mainMenu);
		creditsMenu.onBackButtonClick = () => showMenu(settingsMenu);
		disclaimerMenu.onBackButtonClick = () => showMenu(settingsMenu);
		howToMenu.onBackButtonClick = () => showMenu(settingsMenu);
		mainMenu.backButton.click = () => showMenu(settingsMenu);
		playButton.setText(StringsStore.retrieve("play"));
		playButton.click = () => Application.LoadLevel("Game");

		fanChallengeTile.init();
		rankingAllTime.init();
		rankingLastWeek.init();
		fanChallengeTile.click = () => StartCoroutine(showRankings());
		rankingAllTime.onThisWeekButtonClick = () => StartCoroutine(backFromRankings());
		rankingLastWeek.onThisWeekButtonClick = () => StartCoroutine(backFromRankings());

		currentMenu = settingsMenu;
		settingsMenu.setActive(true);
	}

	private void showMenu (Menu menu) {
		StartCoroutine(moveTo(menu));
	}

	/// <summary>
	/// The shown menu tweens out and hides, then the next one shows and tweens in.
	/// </summary>
	private IEnumerator moveTo (Menu menu) {
		Menu previous = currentMenu;
		currentMenu = menu;
		yield return StartCoroutine(previous.tweenOut());
		previous.setActive(false);
		menu.setActive(true);
		yield return StartCoroutine(menu.tweenIn());
	}

	/// <summary>
	/// A new fan challenge menu from its prefab takes the main menu's place.
	/// </summary>
	private IEnumerator showFanChallenge () {
		yield return StartCoroutine(mainMenu.tweenOut());
		mainMenu.setActive(false);
		fanChallengeMenu = Instantiate(fanChallengeMenuPrefab);
		currentMenu = fanChallengeMenu;
		fanChallengeMenu.init();
		yield return StartCoroutine(fanChallengeMenu.tweenInFromMain());
	}

	/// <summary>
	/// The fan challenge menu leaves for good and the main menu comes back, in the default colours.
	/// </summary>
	public IEnumerator tweenBackFromFanChallenge () {
		yield return StartCoroutine(fanChallengeMenu.tweenOutToMain());
		SetMenuBackgroundForTeam(null);
		Destroy(fanChallengeMenu.gameObject);
		currentMenu = mainMenu;
		mainMenu.setActive(true);
		yield return StartCoroutine(mainMenu.tweenIn());
	}

	public IEnumerator showFanChallengePreMatchMenu () {
		return moveTo(fanChallengePreMatchMenu);
	}

	public IEnumerator showFanChallengeLeagueTablesMenu () {
		return moveTo(fanChallengeLeagueTablesMenu);
	}

	public IEnumerator showMerchandiseMenu () {
		return moveTo(merchandiseMenu);
	}

	public IEnumerator showFanChallengeFanRankMenu () {
		return moveTo(fanChallengeFanRankMenu);
	}

	/// <summary>
	/// Tints the menus' background with the team's shirt colours; null restores white.
	/// </summary>
	public void SetMenuBackgroundForTeam (FanTeam team) {
		Color main = Color.white;
		Color detail = Color.white;
		if (team != null) {
			team.getContrastingShirtColours(out main, out detail);
		}
		menuBackground.color = main;
		menuBackgroundDetail.color = detail;
	}

	/// <summary>
	/// The banner ad, for players who have not paid.
	/// </summary>
	public void showBanner () {
		if (!SettingsStore.retrieveSetting<bool>(SettingsIds.hasPurchased)) {
			MoPub.createBanner(bannerAdUnitId);
		}
	}

	/// <summary>
	/// The rankings screen: both panels fetch their lists afresh and slide in.
	/// </summary>
	private IEnumerator showRankings () {
		yield return StartCoroutine(moveTo(rankingsMenu));
		clearRankingPanel(rankingAllTime.loadingIcon, rankingAllTime.wrankingList);
		clearRankingPanel(rankingLastWeek.loadingIcon, rankingLastWeek.wrankingList);
		rankingAllTime.retrieveScoreData();
		rankingLastWeek.retrieveScoreData();
		StartCoroutine(rankingAllTime.tweenIn());
		yield return StartCoroutine(rankingLastWeek.tweenIn());
	}

	private IEnumerator backFromRankings () {
		StartCoroutine(rankingAllTime.tweenOut());
		yield return StartCoroutine(rankingLastWeek.tweenOut());
		yield return StartCoroutine(moveTo(mainMenu));
	}

	/// <summary>
	/// The loading icon shows again and the list, hidden by tweenOut, shows without its old rows.
	/// </summary>
	private void clearRankingPanel (GameObject loadingIcon, WorldDomRankingList list) {
		loadingIcon.SetActive(true);
		list.gameObject.SetActive(true);
		for (int n = list.transform.childCount - 1; n >= 0; n--) {
			Destroy(list.transform.GetChild(n).gameObject);
		}
	}
}
