using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 2: the settings screens of the Menus scene, the sound, and the library parts joined with them.
/// </summary>
public class Issue2Tests {

	private static App startMenus() {
		EngineHost.reset();
		Scenes.register();
		EngineHost.loadScene("Menus");
		EngineHost.step(2);
		return App.instance;
	}

	private static void tap(Button button) {
		EngineHost.tap(button.gameObject);
		EngineHost.step(2);
	}

	[Fact]
	public void settingsMenuShowsLabelsAndVersionAndDoesEachAction() {
		App app = startMenus();
		GarteNoMain settings = app.settingsMenu;
		string screen = EngineHost.dump();
		foreach (string key in new[] { "credits", "disclaimer", "support", "moreGames", "howTo", "changeCountry", "changeFanTeam" }) {
			Assert.Contains(StringsStore.retrieve(key), screen);
		}
		Assert.Equal("v" + AppConfig.version + " b" + AppConfig.buildNumber, settings.versionText.text);

		tap(settings.helpButton);
		tap(settings.moreGamesButton);
		Assert.Equal(new[] { AppConfig.supportUrl, AppConfig.moreGamesUrl }, Application.openedUrls);

		tap(settings.changeCountryButton);
		Assert.True(app.changeCountryMenu.gameObject.activeSelf);
		Assert.False(settings.gameObject.activeSelf);

		startMenus();
		tap(App.instance.settingsMenu.changeFanTeamButton);
		Assert.True(App.instance.changeFanTeamMenu.gameObject.activeSelf);

		startMenus();
		tap(App.instance.settingsMenu.backButton);
		Assert.True(App.instance.mainMenu.gameObject.activeSelf);
		Assert.False(App.instance.settingsMenu.gameObject.activeSelf);
	}

	private static void checkListScreen(Button open, Menu screen, string key) {
		App app = App.instance;
		tap(open);
		Assert.True(screen.gameObject.activeSelf);
		Assert.False(app.settingsMenu.gameObject.activeSelf);
		string[] lines = StringsStore.retrieve(key).Split('\n');
		Scroll scroll = screen.GetComponentInChildren<Scroll>();
		string[] rows = scroll.GetComponentsInChildren<TextMesh>().Select(t => t.text).ToArray();
		Assert.Equal(lines, rows);

		tap(screen.backButton);
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(app.settingsMenu.gameObject.activeSelf);
	}

	[Fact]
	public void creditsShowOneRowPerLineInTheScrollAndBackReturns() {
		App app = startMenus();
		checkListScreen(app.settingsMenu.aboutUsButton, app.creditsMenu, "creditsCopy");
	}

	[Fact]
	public void disclaimerShowsOneRowPerLineInTheScrollAndBackReturns() {
		App app = startMenus();
		checkListScreen(app.settingsMenu.disclaimerButton, app.disclaimerMenu, "disclaimerMessage");
	}

	[Fact]
	public void howToCyclesThreePagesAndBackReturns() {
		App app = startMenus();
		GarteNoHowTo howTo = app.howToMenu;
		tap(app.settingsMenu.howToButton);
		Assert.True(howTo.gameObject.activeSelf);
		Assert.Equal(StringsStore.retrieve("howtoCopy1"), howTo.text[0].text);
		foreach (int page in new[] { 1, 2, 0, 1 }) {
			tap(howTo.nextButton);
			Assert.Equal(new[] { page == 0, page == 1, page == 2 }, howTo.pages.Select(p => p.activeSelf).ToArray());
		}
		tap(howTo.backButton);
		Assert.False(howTo.gameObject.activeSelf);
		Assert.True(app.settingsMenu.gameObject.activeSelf);
	}
}
