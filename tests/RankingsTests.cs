/*
 * Checks the main menu's fan challenge tile and the all-time and last-week ranking menus against a
 * GameServer started in-process from a JSON data file. startMenus resets the engine, fixes the
 * culture, starts the server and points AppConfig at it (or stops it at once for the down case),
 * stores player id and country, and loads Menus. Answers arrive on another thread, so waitFor
 * steps frames with real sleeps until a condition holds. The newest server sits in a field for
 * Dispose to stop; tests that call startMenus more than once stop the earlier server themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The home tile and the world rankings against the server stand-in, started in-process
/// on a free loopback port with its sample data.
/// </summary>
public class RankingsTests : IDisposable {

	/// <summary>
	/// Only the server from the latest startMenus call; each call overwrites it.
	/// </summary>
	private GameServer server;

	public void Dispose() {
		server.stop();
	}

	private App startMenus(string country, bool serverUp = true, string dataFile = "sample-data.json") {
		EngineHost.reset();
		// The invariant culture makes scores format with comma separators, such as 2,555.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		server = GameServer.start(Path.Combine(AppContext.BaseDirectory, dataFile), 0);
		AppConfig.serverUrl = server.address;
		if (!serverUp) {
			// Stopped before the menu loads, so the tile's requests get no answer.
			server.stop();
		}
		SettingsStore.storeSetting(SettingsIds.playerId, 1);
		SettingsStore.storeSetting(SettingsIds.country, country);
		Scenes.register();
		EngineHost.loadScene("Menus");
		// App.Start sends the requests; no answer can arrive before the next frame.
		EngineHost.step();
		return App.instance;
	}

	/// <summary>
	/// Runs frames in real time until done holds (the server answers on another thread).
	/// </summary>
	private static void waitFor(Func<bool> done) {
		// At most 500 frames of about 10 ms, roughly five seconds; the final assert turns a
		// timeout into a failure.
		for (int n = 0; n < 500 && !done(); n++) {
			EngineHost.step();
			Thread.Sleep(10);
		}
		Assert.True(done());
	}

	private static void tap(Button button) {
		EngineHost.tap(button.gameObject);
		// Two frames after the tap let its handlers and the panels they open run before the caller
		// checks.
		EngineHost.step(2);
	}

	private static string[] tileRows(MainMenuFanChallengeTile tile) {
		// Each row reads rank, team and score, plus " *" when the team label is green, which marks
		// the player's country.
		return tile.items.Select(item => item.rank.text + " " + item.team.text + " " + item.score.text + (item.team.color == StickUtil.greenColor ? " *" : "")).ToArray();
	}

	[Fact]
	public void homeTileShowsTheWeekAroundThePlayersCountryAndOpensTheRankings() {
		App app = startMenus("france");
		MainMenuFanChallengeTile tile = app.fanChallengeTile;
		Assert.True(tile.loadingIcon.activeSelf);
		Assert.All(tile.items, item => Assert.False(item.gameObject.activeSelf));

		waitFor(() => !tile.loadingIcon.activeSelf);
		// France ranks fifth, so the four-row window shows ranks 3 to 6.
		Assert.Equal(new[] { "3 ESP 2,555", "4 ARG 2,294", "5 FRA 2,051 *", "6 ENG 1,845" }, tileRows(tile));
		Assert.All(tile.items, item => Assert.True(item.gameObject.activeSelf));

		tap(app.settingsMenu.backButton);
		tap(tile);
		Assert.True(app.rankingsMenu.gameObject.activeSelf);
		Assert.False(app.mainMenu.gameObject.activeSelf);
		waitFor(() => !app.rankingAllTime.loadingIcon.activeSelf && !app.rankingLastWeek.loadingIcon.activeSelf);
	}

	[Fact]
	public void homeTileKeepsLoadingWithTheServerDown() {
		App app = startMenus("france", false);
		for (int n = 0; n < 30; n++) {
			EngineHost.step();
			Thread.Sleep(10);
		}
		Assert.True(app.fanChallengeTile.loadingIcon.activeSelf);
		Assert.All(app.fanChallengeTile.items, item => Assert.False(item.gameObject.activeSelf));
	}

	[Fact]
	public void homeTileWindowStaysInsideTheList() {
		// The window is clamped to the list, so rank 1 shows ranks 1 to 4 and rank 10 shows ranks
		// 7 to 10.
		Dictionary<string, string[]> expected = new Dictionary<string, string[]> {
			{ "brazil", new[] { "1 BRA 3,030 *", "2 GER 2,776", "3 ESP 2,555", "4 ARG 2,294" } },
			{ "japan", new[] { "7 ITA 1,590", "8 NED 1,353", "9 USA 1,115", "10 JPN 870 *" } },
			// A country not in the list: the first four rows, the first one highlighted.
			{ "ireland", new[] { "1 BRA 3,030 *", "2 GER 2,776", "3 ESP 2,555", "4 ARG 2,294" } },
		};
		foreach (KeyValuePair<string, string[]> entry in expected) {
			MainMenuFanChallengeTile tile = startMenus(entry.Key).fanChallengeTile;
			waitFor(() => !tile.loadingIcon.activeSelf);
			Assert.Equal(entry.Value, tileRows(tile));
			server.stop();
		}

		// A week of two scores shows two rows.
		JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")));
		// Keeps only the first two entries of this week's scores.
		data["scores"]["thisWeek"] = new JArray(data["scores"]["thisWeek"].Take(2));
		string shortWeek = Path.GetTempFileName();
		File.WriteAllText(shortWeek, data.ToString());
		MainMenuFanChallengeTile shortTile = startMenus("germany", true, shortWeek).fanChallengeTile;
		// The temporary file is deleted as soon as the menus are loaded with it, before waiting
		// for the tile.
		File.Delete(shortWeek);
		waitFor(() => !shortTile.loadingIcon.activeSelf);
		Assert.Equal(new[] { "1 BRA 3,030", "2 GER 2,776 *" }, tileRows(shortTile).Take(2));
		// Rows with no score to show stay hidden.
		Assert.Equal(new[] { true, true, false, false }, shortTile.items.Select(item => item.gameObject.activeSelf));
	}

	private App openRankings(string country) {
		App app = startMenus(country);
		tap(app.settingsMenu.backButton);
		tap(app.fanChallengeTile);
		waitFor(() => !app.rankingAllTime.loadingIcon.activeSelf && !app.rankingLastWeek.loadingIcon.activeSelf);
		// The extra second lets the panels finish sliding in before positions are compared.
		EngineHost.run(1);
		return app;
	}

	private static FanChallengeListItem[] rows(WorldDomRankingList list) {
		return list.GetComponentsInChildren<FanChallengeListItem>();
	}

	[Fact]
	public void rankingsShowGoalsAndListsScrolledToThePlayerAndGoBack() {
		App app = openRankings("france");
		WorldDomRankingMenuAllTime allTime = app.rankingAllTime;
		Assert.Equal("12,345", allTime.yourGoalsLabel.text);
		Assert.Equal("117", app.rankingLastWeek.yourGoalsLabel.text);

		FanChallengeListItem[] list = rows(allTime.wrankingList);
		Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), list.Select(row => row.rank.text));
		// The fifth row is France; the row after it carries the down arrow.
		FanChallengeListItem france = list[4];
		Assert.Equal(new[] { "FRANCE", "170,012", "france", "10_place_up_hd" }, new[] { france.team.text, france.score.text, france.flag.sprite.name, france.change.sprite.name });
		Assert.Equal("10_place_down_hd", list[5].change.sprite.name);
		Assert.Equal(new[] { france }, list.Where(row => row.team.color == StickUtil.greenColor));
		// Scrolled to the one-based index: 5 rows of 177 and a half.
		Assert.Equal(5 * 177 + 88.5f, allTime.wrankingList.GetComponentInChildren<Scroll>().transform.localPosition.y, 2);
		Vector3 socialPos = allTime.socialBox.position;

		tap(allTime.thisWeekButton);
		EngineHost.run(1);
		Assert.True(app.mainMenu.gameObject.activeSelf);
		Assert.False(app.rankingsMenu.gameObject.activeSelf);
		// Going back slides the social box off to the left by one display width.
		Assert.Equal(-Dimensions.displayWidth, allTime.socialBox.position.x, 2);

		// Opened again: the panels slide back and the list is fetched afresh, once.
		tap(app.fanChallengeTile);
		// Opening again refetches the list, and the ten-row count shows the old rows were replaced
		// rather than added to.
		waitFor(() => !allTime.loadingIcon.activeSelf);
		EngineHost.run(1);
		Assert.Equal(socialPos, allTime.socialBox.position);
		Assert.Equal(10, rows(allTime.wrankingList).Length);
	}

	[Fact]
	public void rankingsMarkNoRowForAnUnlistedCountry() {
		App app = openRankings("ireland");
		// Here the rank label's colour is checked: no row is green when the stored country is not
		// in the list.
		Assert.DoesNotContain(rows(app.rankingAllTime.wrankingList), row => row.rank.color == StickUtil.greenColor);
	}

	[Fact]
	public void changedCountryIsStoredAndMarkedByTheTileAndTheRankings() {
		App app = startMenus("france");
		MainMenuFanChallengeTile tile = app.fanChallengeTile;
		waitFor(() => !tile.loadingIcon.activeSelf);
		tap(app.settingsMenu.changeCountryButton);
		CountryListItem[] countries = app.changeCountryMenu.GetComponentsInChildren<CountryListItem>();
		Assert.Equal(11, countries.Length);
		CountryListItem japan = countries.Single(row => row.name == "japan");
		Assert.Equal(new[] { "JAPAN", "japan" }, new[] { japan.label.text, japan.flag.sprite.name });

		tap(japan.GetComponent<Button>());
		Assert.True(app.settingsMenu.gameObject.activeSelf);
		// Choosing a country stores it and returns to settings; the tile then refetches with Japan
		// marked in its last row.
		Assert.Equal("japan", SettingsStore.retrieveSetting<string>(SettingsIds.country));
		waitFor(() => !tile.loadingIcon.activeSelf);
		Assert.Equal("10 JPN 870 *", tileRows(tile)[3]);
		tap(app.settingsMenu.backButton);
		tap(tile);
		waitFor(() => !app.rankingAllTime.loadingIcon.activeSelf);
		Assert.Equal("JAPAN", rows(app.rankingAllTime.wrankingList).Single(row => row.team.color == StickUtil.greenColor).team.text);
	}

	private static WarningOkOverlay overlay() {
		GameObject shown = GameObject.Find("warningOkOverlay(Clone)");
		return shown == null ? null : shown.GetComponent<WarningOkOverlay>();
	}

	[Fact]
	public void sharingPostsTheBragsAndWarnsThatTwitterIsMissing() {
		// The recorders are static lists that outlive earlier tests, so they are emptied first.
		FacebookManager.instance.postedMessages.Clear();
		TwitterManager.postedMessages.Clear();
		App app = openRankings("france");
		WorldDomRankingMenuAllTime allTime = app.rankingAllTime;

		tap(allTime.facebookButton);
		Assert.Equal("I have scored 12345 goals for France in the World Domination rankings of all time!", FacebookManager.instance.postedMessages.Single());

		tap(allTime.twitterButton);
		Assert.Equal("I have scored 12345 goals for France in the World Domination rankings of all time! #FRA", TwitterManager.postedMessages.Single());
		Assert.Null(overlay());
		// The Twitter-not-installed warning appears only after a delay, not on the tap itself.
		EngineHost.run(2);
		WarningOkOverlay warning = overlay();
		Assert.Equal(StringsStore.retrieve("bragTwitterNotInstalled"), warning.message.text);
		tap(warning.okButton);
		// A destroyed Unity object compares as false, so this shows that OK closed the overlay.
		Assert.False(warning);

		// A country that is no World Domination team gets no hashtag.
		server.stop();
		TwitterManager.postedMessages.Clear();
		tap(openRankings("england").rankingLastWeek.twitterButton);
		Assert.Equal("I scored 117 goals for England in the World Domination rankings last week!", TwitterManager.postedMessages.Single());
	}
}
