/*
 * Drives the fan challenge screens through the whole app against one local game server loaded from
 * sample data. Most tests call start, which resets the engine host, points AppConfig.serverUrl at
 * that server or, for offline tests, at a local port without it, loads the Menus scene, runs two
 * frames and stores the player's fan team and id. Others build one library component by itself
 * after a reset. Navigation is EngineHost.tap followed by a run of game time. Server answers are
 * awaited by stepping frames in real time until a loader hides or a list fills.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The fan challenge screen from the main menu against the server stand-in (sample data:
/// player 1 with a fixture, player 2 without), its library parts, and their rules.
/// </summary>
public class FanChallengeTests {

	/// <summary>
	/// One server serves every test in the class, and start reads its address back rather than
	/// fixing one.
	/// </summary>
	private static readonly GameServer server = GameServer.start(Path.Combine(AppContext.BaseDirectory, "sample-data.json"), 0);

	/// <summary>
	/// Settings are stored only after the scene has loaded and run two frames. Tests needing other
	/// values store them after start returns and before opening a screen.
	/// </summary>
	private static App start(string serverUrl = null) {
		EngineHost.reset();
		AppConfig.serverUrl = serverUrl ?? server.address;
		Scenes.register();
		EngineHost.loadScene("Menus");
		EngineHost.step(2);
		SettingsStore.storeSetting(SettingsIds.fcPlayerTeam, "Riverside Rovers");
		SettingsStore.storeSetting(SettingsIds.fcName, "Riverside Rovers");
		SettingsStore.storeSetting(SettingsIds.playerId, 1);
		return App.instance;
	}

	/// <summary>
	/// The run of game time after the tap, two seconds unless given, lets tweens and screen changes
	/// play out before the caller checks.
	/// </summary>
	private static void tap(Component c, float seconds = 2) {
		EngineHost.tap(c.gameObject);
		EngineHost.run(seconds);
	}

	// Settings menu, back to the main menu, its fan challenge button; first acts at once, then frames run in real time until the server answers.
	private static FanChallengeFixtureMenu open(App app, Action<FanChallengeFixtureMenu> first = null) {
		tap(app.settingsMenu.backButton);
		// Only 0.1 s passes here, so the menu clone exists and first can act before the loader is
		// waited out.
		tap(app.fanChallengeButton, 0.1f);
		FanChallengeFixtureMenu menu = GameObject.Find("FanChallengeFixtureMenu(Clone)").GetComponent<FanChallengeFixtureMenu>();
		first?.Invoke(menu);
		// The wait is capped at 1000 rounds of a 10 ms sleep, about ten seconds of real time. It
		// stops as soon as the loader hides, and the caller then checks whatever state was
		// reached.
		for (int i = 0; i < 1000 && menu.fixtureLoader.activeSelf; i++) {
			Thread.Sleep(10);
			EngineHost.step();
		}
		return menu;
	}

	private static FanChallengeFixtureMenu open(int playerId = 1) {
		App app = start();
		// Overrides the id that start stored. The extra 8 seconds let the screen's animations
		// finish.
		SettingsStore.storeSetting(SettingsIds.playerId, playerId);
		FanChallengeFixtureMenu menu = open(app);
		EngineHost.run(8);
		return menu;
	}

	[Fact]
	public void loadedDetailsShowTheFanInTheTeamColours() {
		App app = start();
		SettingsStore.storeSetting(SettingsIds.playerFullName, "Sam Striker");
		FanChallengeFixtureMenu menu = open(app);
		Color blue = StickUtil.hexToColor("1E4D8C");
		Assert.Equal("Sam Striker", menu.nameField.text);
		// The merch count reads unlocked over total: 3 of the 27 items the merchandise screen
		// lists.
		Assert.Equal(new[] { "RIVERSIDE ROVERS fan", "HOME AND AWAY", "3", "3 / 27" }, new[] { menu.fanField, menu.levelField, menu.rankField, menu.merchStats }.Select(t => t.text));
		Assert.Equal(blue, menu.fanField.color);
		Assert.Equal(blue, app.menuBackground.color);
		Assert.Equal(0.6f, ProgressStore.retrieveUnlockable("fanLevel5"), 3);
		// Opening the screen sets the banner ad unit. The navigation test clears it and marks a
		// purchase first, and expects it still null at the end.
		Assert.Equal("fanChallengeBanner", MoPub.bannerAdUnitId);
	}

	[Fact]
	public void fixtureShowsTeamsCharactersPointsRankAndCountdown() {
		FanChallengeFixtureMenu menu = open();
		Assert.Equal("RIVERSIDE ROVERS HILLTOP UNITED", menu.playerTeamField.Text + " " + menu.opponentTeamField.Text);
		Assert.Equal("face_light", menu.playerTeamCharacter.character.sprite.name);
		Assert.Equal("shirt_plain", menu.opponentTeamCharacter.shirtPattern.sprite.name);
		// 340 of 600 points gives a left fill x scale of 340 / 600 ≈ 0.567.
		Assert.Equal(340f / 600, menu.resultsToDateBar.fillBarLeft.transform.localScale.x, 3);
		// A level shown as "3" pairs with rankLevels[4], as a level of 3.5 does on the pre-match
		// card.
		Assert.Same(menu.rankLevels[4], menu.rankRenderer.sprite);
		Assert.Equal(StickUtil.formatFanChallengeTime(1893456000 - StickUtil.getUnixEpochNow(), true), menu.timeRemainingField.text);

		menu = open(2);
		Assert.True(menu.schedulingPanel.activeSelf && !menu.fixtureDetails.activeSelf);
	}

	[Fact]
	public void tablePanelShowsFourRowsPlayerRedAndArrows() {
		FanChallengeFixtureMenu menu = open();
		FanChallengeTablePanelListItem[] rows = menu.tablePanel.listHolder.GetComponentsInChildren<FanChallengeTablePanelListItem>();
		// The table shows four rows around the player's team, which alone is red.
		Assert.Equal(new[] { "HIL", "RIV", "HAR", "VAL" }, rows.Select(r => r.team.text));
		Assert.Equal(new[] { Color.black, Color.red, Color.black, Color.black }, rows.Select(r => r.team.color));
		Assert.Equal(new[] { "upSprite", "downSprite", "sameSprite", "upSprite" }, rows.Select(r => r.posSprite.sprite.name));
	}

	private static MerchandiseItem merchBoxItem(FanChallengeFixtureMenu menu) {
		return menu.merchBox.GetComponentsInChildren<MerchandiseItem>().Single();
	}

	[Fact]
	public void merchBoxShowsTheItemAndANewItemPopsUpThenReplacesIt() {
		FanChallengeFixtureMenu menu = open();
		MerchandiseItem item = merchBoxItem(menu);
		Assert.Equal("merchPoster", item.itemReference);
		// 465 / 256 / 2 ≈ 0.908, half the 465 / 256 ≈ 1.816 the info panel uses for the same item.
		Assert.Equal(465f / 256 / 2, item.transform.localScale.x, 3);
		Assert.False(menu.newMerchFloater.GetComponentsInChildren<MerchandiseItem>().Any());
		Assert.Equal("merchScarf,merchBadge,merchShirt", SettingsStore.retrieveSetting<string>(SettingsIds.fcUnlockedMerchandise));

		App app = start();
		// Blank entries and the missing merchShirt make the shirt count as newly unlocked. The
		// loop allows up to 300 frames for the floater's animation to start.
		SettingsStore.storeSetting(SettingsIds.fcUnlockedMerchandise, "merchScarf,,merchBadge,");
		menu = open(app);
		for (int i = 0; i < 300 && !menu.newMerchBox.GetComponent<Animation>().isPlaying; i++) {
			EngineHost.step();
		}
		Assert.Equal("merchShirt", menu.newMerchFloater.GetComponentInChildren<MerchandiseItem>().itemReference);
		Assert.Equal(0, menu.newMerchBox.position.x, 3);
		// A play tap while the new item pops up does not open the pre-match menu. Five seconds
		// later the shirt has replaced the poster and is stored as the displayed item.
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
	}

	[Fact]
	public void buttonsMoveBetweenScreensButNotWhileTweening() {
		App app = start();
		MoPub.bannerAdUnitId = null;
		SettingsStore.storeSetting(SettingsIds.hasPurchased, true);
		// Play is tapped before the server answers, and after loading the pre-match menu is still
		// hidden. The table button ends with exactly one click handler.
		FanChallengeFixtureMenu menu = open(app, m => tap(m.playButton, 0));
		EngineHost.run(8);
		Assert.Single(menu.tableButton.click.GetInvocationList());
		Assert.False(app.fanChallengePreMatchMenu.gameObject.activeSelf);

		// The about panel slides in to x = 0 while the fixture box moves off, and back restores
		// both.
		float aboutOut = menu.aboutPanel.transform.position.x;
		tap(menu.aboutButton);
		Assert.Equal(0, menu.aboutPanel.transform.position.x, 3);
		Assert.NotEqual(0, menu.fixtureBox.position.x);
		tap(menu.backButton);
		Assert.Equal(aboutOut, menu.aboutPanel.transform.position.x, 3);
		Assert.Equal(0, menu.fixtureBox.position.x, 3);

		foreach (var (button, target) in new (Button, Menu)[] { (menu.playButton, app.fanChallengePreMatchMenu), (menu.tableButton, app.fanChallengeLeagueTablesMenu), (menu.merchButton, app.merchandiseMenu), (menu.rankButton, app.fanChallengeFanRankMenu) }) {
			tap(button);
			Assert.True(target.gameObject.activeSelf && !menu.gameObject.activeSelf);
			tap(target.backButton);
			Assert.True(menu.gameObject.activeSelf);
		}

		tap(menu.backButton);
		// menu == null relies on Unity's null for destroyed objects: going back destroys the
		// fixture menu.
		Assert.True(menu == null && app.mainMenu.gameObject.activeSelf);
		Assert.Equal(Color.white, app.menuBackground.color);
		Assert.Null(MoPub.bannerAdUnitId);
	}

	[Fact]
	public void changeFanTeamListsTheTeamsAndStoresTheChoice() {
		App app = start();
		tap(app.settingsMenu.changeFanTeamButton);
		FanTeamListItem[] rows = app.changeFanTeamMenu.GetComponentsInChildren<FanTeamListItem>();
		Assert.Equal(10, rows.Length);
		// There are ten rows, and only the current team's row has its button hidden and a label
		// that is not white.
		Assert.Equal(new[] { "RIVERSIDE ROVERS" }, rows.Where(r => !r.button.gameObject.activeSelf && r.label.color != Color.white).Select(r => r.label.text));

		tap(rows.Single(r => r.teamData.name == "Hilltop United").button);
		Assert.Equal(9, SettingsStore.retrieveFanTeam().id);
		Assert.Equal("B22234", SettingsStore.retrieveSetting<string>(SettingsIds.fcPrimaryColour));
		Assert.True(app.settingsMenu.gameObject.activeSelf && !app.changeFanTeamMenu.gameObject.activeSelf);
	}

	/// <summary>
	/// The row at playerRow gets id 7, which the table code treats as the player's team, as the
	/// green row and findPlayerTeamPosition below show. The others get 100 + i, so none clash, and
	/// positions run from 1.
	/// </summary>
	private static FanChallengeLeagueTable table(int length, int playerRow) {
		return new FanChallengeLeagueTable { teams = Enumerable.Range(0, length).Select(i => new FanChallengeLeagueTableTeam { id = i == playerRow ? 7 : 100 + i, position = i + 1, name = "Team " + i, shortName = "T" + i }).ToArray() };
	}

	[Fact]
	public void tablePanelWindowStaysInsideTheTable() {
		start();
		// Each pair gives the player's index and the first row of the expected four-row window.
		// Index 1 gives rows 0 to 3, index 5 gives 3 to 6, and index 7 gives 6 to 9, the last four
		// of ten.
		foreach (var (row, first) in new[] { (1, 0), (5, 3), (7, 6) }) {
			FanChallengeTablePanel panel = EngineHost.build<FanChallengeTablePanel>("panel");
			panel.init(table(10, row));
			Assert.Equal(Enumerable.Range(first, 4).Select(i => "T" + i), panel.listHolder.GetComponentsInChildren<FanChallengeTablePanelListItem>().Select(r => r.team.text));
		}
	}

	[Fact]
	public void fanChallengeTableShowsDividersThePlayerRowAndChampions() {
		start();
		FanChallengeTable fanTable = EngineHost.build<FanChallengeTable>("table");
		fanTable.init(table(10, 6), true);
		FanChallengeTableListItem[] rows = fanTable.GetComponentsInChildren<FanChallengeTableListItem>();
		// Only rows 0 and 7 carry a progress sprite. The player at index 6 is green, and
		// findPlayerTeamPosition returns its position, 7.
		Assert.Equal(new[] { 0, 7 }, Enumerable.Range(0, 10).Where(i => rows[i].progressRenderer.sprite != null));
		Assert.Equal(new[] { 6 }, Enumerable.Range(0, 10).Where(i => rows[i].team.Color == StickUtil.greenColor));
		Assert.Equal(7, fanTable.findPlayerTeamPosition());

		// The player's team is picked out among the champions by name and shown green.
		fanTable.initChampions(new[] { "C1", "Riverside Rovers" }.Select((name, i) => new FanChallengeChampionTeam { position = i + 1, name = name, champions = 4 - i }).ToArray());
		Scroll champions = fanTable.GetComponentsInChildren<Scroll>().Last();
		Assert.Equal(new[] { "C1 4", "Riverside Rovers 3 *" }, champions.GetComponentsInChildren<FanChallengeTableListItem>().Select(r => r.team.Text + " " + r.score.Text + (r.team.Color == StickUtil.greenColor ? " *" : "")));
		champions.scrollToInstantly(0, 2000);
		Assert.Equal(500, champions.transform.localPosition.y);
	}

	[Fact]
	public void fixtureTableListsFixturesForTheSocialMessage() {
		start();
		FanChallengeFixtureTable fixtures = EngineHost.build<FanChallengeFixtureTable>("fixtures");
		// Fixtures end 7230 s from now, that is 2 h 0 min 30 s, so an in-progress countdown starts
		// "02:00:". An end time of 1 is long past and shows 00:00:00.
		Func<string, string, FanChallengeFixtureData> f = (team, status) => new FanChallengeFixtureData { opponentTeam = team, status = status, endTime = StickUtil.getUnixEpochNow() + 7230 };
		fixtures.init(new[] { f("Hilltop United", "won"), f("Castle City", "pending"), f("Harbour Town", "in progress"), new FanChallengeFixtureData { opponentTeam = "Valley", status = "in progress", endTime = 1 } });
		EngineHost.step();
		FanChallengeTableFixtureListItem[] rows = fixtures.listTL.GetComponentsInChildren<FanChallengeTableFixtureListItem>();
		Assert.Equal(new[] { "WON", "PENDING" }, rows.Take(2).Select(r => r.info.Text));
		Assert.StartsWith("02:00:", rows[2].info.Text);
		Assert.Equal("00:00:00", rows[3].info.Text);
		// Won fixtures get "(WON)", pending ones keep their name and in-progress ones are
		// upper-cased.
		Assert.Equal("Hilltop United (WON), Castle City, HARBOUR TOWN, VALLEY. ", fixtures.getFixturesForSocialMessage());
	}

	[Fact]
	public void preMatchPlayerShowsTextsRankWheelAndAvatarInTheOpponentsShirt() {
		// No scene is loaded here: the AvatarManager is built by hand, so "vstripe" maps to
		// femaleShirtVariants[1].
		EngineHost.reset();
		AvatarManager avatars = EngineHost.build<AvatarManager>("AvatarManager");
		avatars.shirtNames = new[] { "plain", "vstripe" };
		avatars.femaleShirtVariants = new[] { new Sprite(), new Sprite() };
		FanChallengePreMatchPlayer player = EngineHost.build<FanChallengePreMatchPlayer>("player");
		player.rankLevels = Enumerable.Range(0, 9).Select(i => new Sprite()).ToArray();
		player.init("Sam", 3.5f, "female2", "Riverside Rovers", Color.red);
		Assert.Equal(new[] { "SAM", "Supports:", "RIVERSIDE ROVERS", "HOME AND AWAY", "3" }, new[] { player.nameField, player.supportField, player.teamField, player.levelField, player.rankField }.Select(t => t.text));
		Assert.Same(player.rankLevels[4], player.rankRenderer.sprite);

		// The wheel fills over time: null at once, rankLevels[0] after 0.6 s and rankLevels[1]
		// after another 0.5 s for a level of 1.2.
		player.initWithoutFillingRankWheel("Sam", 1.2f, "female2", "Riverside Rovers", Color.red);
		player.fillRankWheel(0.5f);
		Assert.Null(player.rankRenderer.sprite);
		EngineHost.run(0.6f);
		Assert.Same(player.rankLevels[0], player.rankRenderer.sprite);
		EngineHost.run(0.5f);
		Assert.Same(player.rankLevels[1], player.rankRenderer.sprite);
		Assert.Equal("1", player.rankField.text);

		// The avatar keeps its own sprite but wears the opponent's vstripe shirt in the secondary
		// colour FFDF00.
		player.showAvatarForTeam(new FanTeam { primaryColour = "B22234", secondaryColour = "FFDF00", shirtPattern = "vstripe" });
		AvatarShowOpponent avatar = player.avatarShow;
		Assert.Equal("female2", avatar.avatar.sprite.name);
		Assert.True(avatar.shirtBase.sprite == avatars.femaleShirtBase && avatar.shirtVariant.sprite == avatars.femaleShirtVariants[1]);
		Assert.Equal(StickUtil.hexToColor("FFDF00"), avatar.shirtVariant.color);
	}

	[Fact]
	public void merchandiseItemsOpenTheirInfoPanelAndShare() {
		start();
		// The name is stored in lower case, and the team is still found.
		SettingsStore.storeSetting(SettingsIds.fcName, "riverside rovers");
		FanTeam team = SettingsStore.retrieveFanTeam();
		MerchandiseItemInfoPanel panel = EngineHost.build<MerchandiseItemInfoPanel>("panel");
		MerchandiseItem locked = UnityEngine.Object.Instantiate(Scenes.merchItem("merchScarf"));
		locked.init(team, false, "merchScarf", panel);
		// A locked item shows the blank sprite and no top layer. Its panel then shows an unlock
		// rule and no Facebook button.
		Assert.True(locked.bottomRenderer.sprite == locked.blankSprite && !locked.topRenderer.gameObject.activeSelf);
		tap(locked, 0.1f);
		Assert.Equal(new[] { "SCARF", "", "Reach level 1" }, new[] { panel.title, panel.description, panel.unlockedSectionText }.Select(t => t.Text));
		Assert.False(panel.facebookButton.gameObject.activeSelf);

		MerchandiseItem shirt = UnityEngine.Object.Instantiate(Scenes.merchItem("merchShirt"));
		shirt.init(team, true, "merchShirt", panel);
		Assert.Equal("shirtTop_vstripe RIVERSIDE ROVERS", shirt.topRenderer.sprite.name + " " + shirt.teamText.Text);
		tap(shirt, 0.1f);
		Assert.Equal(new[] { "HOME SHIRT", "This season's home shirt.", "Reach level 3" }, new[] { panel.title, panel.description, panel.unlockedSectionText }.Select(t => t.Text));
		Assert.Equal(465f / 256, panel.itemSection.GetComponentsInChildren<MerchandiseItem>().Single().transform.localScale.x, 3);

		tap(panel.facebookButton, 0.1f);
		Assert.Equal("I just unlocked the Home Shirt of Riverside Rovers in the Fan Challenge!", FacebookManager.instance.postedMessages.Last());
		// Twitter still records the message, then a warning overlay appears. OK destroys that
		// overlay, hence warning == null.
		tap(panel.twitterButton, 2.5f);
		Assert.Equal("I just unlocked the Home Shirt of Riverside Rovers! #FanChallenge", TwitterManager.postedMessages.Last());
		WarningOkOverlay warning = GameObject.Find("warningOkOverlay(Clone)").GetComponent<WarningOkOverlay>();
		Assert.Equal("Twitter is not installed on this device.", warning.message.text);
		tap(warning.okButton, 0.1f);
		tap(panel.closeButton, 0.1f);
		Assert.True(warning == null && !panel.gameObject.activeSelf);
	}

	[Fact]
	public void preMatchScreenShowsTheStoredPlayerAndTheAvatarInTheOpponentsKit() {
		FanChallengeFixtureMenu menu = open();
		SettingsStore.storeSetting(SettingsIds.playerFullName, "Sam Striker");
		tap(menu.playButton, 1);
		FanChallengePreMatchPlayer card = App.instance.fanChallengePreMatchMenu.player;
		// One second after the tap the rank text is still null. After another second the card is
		// filled, in the opponent's plain shirt.
		Assert.Null(card.rankField.text);
		EngineHost.run(1);
		Assert.Equal(new[] { "SAM STRIKER", "RIVERSIDE ROVERS", "HOME AND AWAY", "3" }, new[] { card.nameField, card.teamField, card.levelField, card.rankField }.Select(t => t.text));
		Assert.Same(card.rankLevels[4], card.rankRenderer.sprite);
		Assert.Equal("maleShirt_plain", card.avatarShow.shirtVariant.sprite.name);
	}

	[Fact]
	public void leagueTablesScreenListsThePlayersLeagueOrStaysEmptyOffline() {
		tap(open().tableButton, 0.1f);
		FanChallengeTable table = App.instance.fanChallengeLeagueTablesMenu.table;
		// Waits up to 1000 rounds of 10 ms for the server's rows.
		for (int i = 0; i < 1000 && table.transform.childCount == 0; i++) {
			Thread.Sleep(10);
			EngineHost.step();
		}
		FanChallengeTableListItem[] rows = table.GetComponentsInChildren<FanChallengeTableListItem>();
		Assert.Equal("12345", string.Concat(rows.Select(r => r.rank.Text)));
		Assert.Equal("Riverside Rovers", rows.Single(r => r.team.Color == StickUtil.greenColor).team.Text);

		App app = start("http://127.0.0.1:9/");
		FanChallengeFixtureMenu menu = open(app);
		EngineHost.run(8);
		tap(menu.tableButton);
		// Offline the table stays empty, yet back still returns to the fixture menu.
		Assert.Equal(0, app.fanChallengeLeagueTablesMenu.table.transform.childCount);
		tap(app.fanChallengeLeagueTablesMenu.backButton);
		Assert.True(menu.gameObject.activeSelf);
	}

	[Fact]
	public void merchandiseScreenShowsEveryItemAndAnUnlockedOnesPageShares() {
		tap(open().merchButton);
		MerchandiseMenu merch = App.instance.merchandiseMenu;
		MerchandiseItem[] items = merch.scroll.GetComponentsInChildren<MerchandiseItem>();
		Assert.Equal(27, items.Length);
		Assert.Equal(new[] { "merchScarf", "merchBadge", "merchShirt" }, items.Where(i => i.unlocked).Select(i => i.itemReference));
		// items[2] is the third item in scroll order, and sharing it posts the Pin Badge message.
		tap(items[2], 0.1f);
		tap(merch.infoPanel.facebookButton, 0.1f);
		Assert.Equal("I just unlocked the Pin Badge of Riverside Rovers in the Fan Challenge!", FacebookManager.instance.postedMessages.Last());
	}
}
