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
	public Menu changeCountryMenu;
	public Menu changeFanTeamMenu;

	private Menu currentMenu;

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
		foreach (Menu menu in new Menu[] { mainMenu, changeCountryMenu, changeFanTeamMenu }) {
			menu.init();
			menu.setActive(false);
		}

		settingsMenu.onAboutUsButtonClick = () => showMenu(creditsMenu);
		settingsMenu.onDisclaimerButtonClick = () => showMenu(disclaimerMenu);
		settingsMenu.onHowToButtonClick = () => showMenu(howToMenu);
		settingsMenu.onHelpButtonClick = () => Application.OpenURL(AppConfig.supportUrl);
		settingsMenu.onMoreGamesButtonClick = () => Application.OpenURL(AppConfig.moreGamesUrl);
		settingsMenu.onChangeCountryButtonClick = () => showMenu(changeCountryMenu);
		settingsMenu.onChangeFanTeamButtonClick = () => showMenu(changeFanTeamMenu);
		settingsMenu.onBackButtonClick = () => showMenu(mainMenu);
		creditsMenu.onBackButtonClick = () => showMenu(settingsMenu);
		disclaimerMenu.onBackButtonClick = () => showMenu(settingsMenu);
		howToMenu.onBackButtonClick = () => showMenu(settingsMenu);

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
}
