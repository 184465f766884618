using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 4: the fan challenge screen from the main menu against the server stand-in (sample data:
/// player 1 with a fixture, player 2 without), its library parts, and their rules.
/// </summary>
public class Issue4Tests {

	private static readonly GameServer server = GameServer.start(Path.Combine(AppContext.BaseDirectory, "sample-data.json"), 0);

	private static App start(string serverUrl) {
		EngineHost.reset();
		AppConfig.serverUrl = serverUrl;
		Scenes.register();
		EngineHost.loadScene("Menus");
		EngineHost.step(2);
		SettingsStore.storeSetting(SettingsIds.fcPlayerTeam, "Riverside Rovers");
		SettingsStore.storeSetting(SettingsIds.playerId, 1);
		return App.instance;
	}

	private static void tap(Component c, float seconds = 2) {
		EngineHost.tap(c.gameObject);
		EngineHost.run(seconds);
	}

	/// <summary>
	/// From the settings menu back to the main menu, then its fan challenge button; first acts at
	/// once, then frames run in real time until the server's answer is shown.
	/// </summary>
	private static FanChallengeFixtureMenu open(App app, Action<FanChallengeFixtureMenu> first = null) {
		tap(app.settingsMenu.backButton);
		tap(app.fanChallengeButton, 0.1f);
		FanChallengeFixtureMenu menu = GameObject.Find("FanChallengeFixtureMenu(Clone)").GetComponent<FanChallengeFixtureMenu>();
		first?.Invoke(menu);
		for (int i = 0; i < 1000 && menu.fixtureLoader.activeSelf; i++) {
			Thread.Sleep(10);
			EngineHost.step();
		}
		return menu;
	}

	private static FanChallengeFixtureMenu open(int playerId = 1) {
		App app = start(server.address);
		SettingsStore.storeSetting(SettingsIds.playerId, playerId);
		FanChallengeFixtureMenu menu = open(app);
		EngineHost.run(8);
		return menu;
	}

	[Fact]
	public void loadedDetailsShowTheFanInTheTeamColours() {
		App app = start(server.address);
		SettingsStore.storeSetting(SettingsIds.playerFullName, "Sam Striker");
		FanChallengeFixtureMenu menu = open(app);
		Color blue = StickUtil.hexToColor("1E4D8C");
		Assert.Equal("Sam Striker", menu.nameField.text);
		Assert.Equal("RIVERSIDE ROVERS fan", menu.fanField.text);
		Assert.Equal(blue, menu.fanField.color);
		Assert.Equal("HOME AND AWAY", menu.levelField.text);
		Assert.Equal("3", menu.rankField.text);
		Assert.Equal("3 / 27", menu.merchStats.text);
		Assert.Equal(blue, app.menuBackground.color);
		Assert.Equal(0.6f, ProgressStore.retrieveUnlockable("fanLevel5"), 3);
		Assert.Equal("fanChallengeBanner", MoPub.bannerAdUnitId);
	}

	[Fact]
	public void fixtureShowsTeamsCharactersPointsRankAndCountdown() {
		FanChallengeFixtureMenu menu = open();
		Assert.Equal("RIVERSIDE ROVERS", menu.playerTeamField.Text);
		Assert.Equal("HILLTOP UNITED", menu.opponentTeamField.Text);
		Assert.Equal("face_light", menu.playerTeamCharacter.character.sprite.name);
		Assert.Equal("shirt_plain", menu.opponentTeamCharacter.shirtPattern.sprite.name);
		Assert.Equal(340f / 600, menu.resultsToDateBar.fillBarLeft.transform.localScale.x, 3);
		Assert.Equal(260f / 600, menu.resultsToDateBar.fillBarRight.transform.localScale.x, 3);
		Assert.Same(menu.rankLevels[4], menu.rankRenderer.sprite);
		Assert.Equal(StickUtil.formatFanChallengeTime(1893456000 - StickUtil.getUnixEpochNow(), true), menu.timeRemainingField.text);

		menu = open(2);
		Assert.True(menu.schedulingPanel.activeSelf);
		Assert.False(menu.fixtureDetails.activeSelf);
	}

	[Fact]
	public void tablePanelShowsFourRowsPlayerRedAndArrows() {
		FanChallengeFixtureMenu menu = open();
		FanChallengeTablePanelListItem[] rows = menu.tablePanel.listHolder.GetComponentsInChildren<FanChallengeTablePanelListItem>();
		Assert.Equal(new[] { "HIL", "RIV", "HAR", "VAL" }, rows.Select(r => r.team.text));
		Assert.Equal(new[] { Color.black, Color.red, Color.black, Color.black }, rows.Select(r => r.team.color));
		Assert.Equal(new[] { "upSprite", "downSprite", "sameSprite", "upSprite" }, rows.Select(r => r.posSprite.sprite.name));
		Assert.Equal("DIVISION 3", menu.tablePanelTitle.text);
	}

	private static MerchandiseItem merchBoxItem(FanChallengeFixtureMenu menu) {
		return menu.merchBox.GetComponentsInChildren<MerchandiseItem>().Single();
	}

	[Fact]
	public void merchBoxShowsTheItemAndANewItemPopsUpThenReplacesIt() {
		FanChallengeFixtureMenu menu = open();
		MerchandiseItem item = merchBoxItem(menu);
		Assert.Equal("merchPoster", item.itemReference);
		Assert.Equal(465f / 256 / 2, item.transform.localScale.x, 3);
		Assert.False(menu.newMerchFloater.GetComponentsInChildren<MerchandiseItem>().Any());
		Assert.Equal("merchScarf,merchBadge,merchShirt", SettingsStore.retrieveSetting<string>(SettingsIds.fcUnlockedMerchandise));

		App app = start(server.address);
		SettingsStore.storeSetting(SettingsIds.fcUnlockedMerchandise, "merchScarf,,merchBadge,");
		menu = open(app);
		for (int i = 0; i < 300 && !menu.newMerchBox.GetComponent<Animation>().isPlaying; i++) {
			EngineHost.step();
		}
		Assert.Equal("merchShirt", menu.newMerchFloater.GetComponentInChildren<MerchandiseItem>().itemReference);
		Assert.Equal(0, menu.newMerchBox.position.x, 3);
		tap(menu.playButton, 0);
		Assert.False(app.fanChallengePreMatchMenu.gameObject.activeSelf);
		EngineHost.run(5);
		Assert.Equal("merchShirt", merchBoxItem(menu).itemReference);
		Assert.Equal("merchShirt", SettingsStore.retrieveSetting<string>(SettingsIds.fcMerchandiseDisplay));
	}

	[Fact]
	public void offlineShowsTheOfflineDetailsAndTheConnectionWarning() {
		App app = start("http://127.0.0.1:9/");
		FanChallengeFixtureMenu menu = open(app);
		Assert.True(menu.fixtureDetailsOffline.activeSelf);
		Assert.True(menu.tableConnectionWarning.activeSelf);
		Assert.False(menu.fixtureDetails.activeSelf);
	}

	[Fact]
	public void buttonsMoveBetweenScreensButNotWhileTweening() {
		App app = start(server.address);
		FanChallengeFixtureMenu menu = open(app, m => tap(m.playButton, 0));
		EngineHost.run(8);
		Assert.False(app.fanChallengePreMatchMenu.gameObject.activeSelf);

		float aboutOut = menu.aboutPanel.transform.position.x;
		tap(menu.aboutButton);
		Assert.Equal(0, menu.aboutPanel.transform.position.x, 3);
		Assert.NotEqual(0, menu.fixtureBox.position.x);
		tap(menu.backButton);
		Assert.Equal(aboutOut, menu.aboutPanel.transform.position.x, 3);
		Assert.Equal(0, menu.fixtureBox.position.x, 3);

		foreach (var (button, target) in new (Button, Menu)[] { (menu.playButton, app.fanChallengePreMatchMenu), (menu.tableButton, app.fanChallengeLeagueTablesMenu), (menu.merchButton, app.merchandiseMenu), (menu.rankButton, app.fanChallengeFanRankMenu) }) {
			tap(button);
			Assert.True(target.gameObject.activeSelf);
			Assert.False(menu.gameObject.activeSelf);
			tap(target.backButton);
			Assert.True(menu.gameObject.activeSelf);
		}

		tap(menu.backButton);
		Assert.True(menu == null);
		Assert.True(app.mainMenu.gameObject.activeSelf);
		Assert.Equal(Color.white, app.menuBackground.color);
	}

	[Fact]
	public void changeFanTeamListsTheTeamsAndStoresTheChoice() {
		App app = start(server.address);
		tap(app.settingsMenu.changeFanTeamButton);
		FanTeamListItem[] rows = app.changeFanTeamMenu.GetComponentsInChildren<FanTeamListItem>();
		Assert.Equal(10, rows.Length);
		FanTeamListItem current = rows.Single(r => r.teamData.name == "Riverside Rovers");
		Assert.False(current.button.gameObject.activeSelf);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), current.label.color);

		tap(rows.Single(r => r.teamData.name == "Hilltop United").button);
		Assert.Equal(9, SettingsStore.retrieveFanTeam().id);
		Assert.Equal("B22234", SettingsStore.retrieveSetting<string>(SettingsIds.fcPrimaryColour));
		Assert.True(app.settingsMenu.gameObject.activeSelf);
		Assert.False(app.changeFanTeamMenu.gameObject.activeSelf);
	}

	[Fact]
	public void rulesParseLevelFormatTimeAndHexColours() {
		int level = 0, progress = 0;
		foreach (var (value, l, p) in new[] { (3.3f, 3, 3), (0f, 0, 0), (12.9f, 12, 9) }) {
			FanChallengePlayerData.parseLevel(value, ref level, ref progress);
			Assert.Equal((l, p), (level, progress));
		}
		Assert.Equal("00:00:00", StickUtil.formatFanChallengeTime(-5, true));
		Assert.Equal("2D 03:04:05", StickUtil.formatFanChallengeTime(2 * 86400 + 3 * 3600 + 4 * 60 + 5, true));
		Assert.Equal("03:04", StickUtil.formatFanChallengeTime(3 * 3600 + 4 * 60 + 5, false));
		Assert.Equal(new Color(1f, 0.2f, 0f), StickUtil.hexToColor("#FF3300"));
		Assert.Equal(new Color(0f, 0f, 1f), StickUtil.hexToColor("0000ff"));
	}
}
