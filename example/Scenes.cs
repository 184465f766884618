using System.Linq;
using UnityEngine;

/// <summary>
/// The builders of the scenes, which make the objects a Unity scene file would hold. The tests
/// build their scenes with them too.
/// </summary>
public static class Scenes {

	public static void register() {
		EngineHost.registerScene("Menus", buildMenus);
		EngineHost.registerScene("Game", buildGame);
	}

	/// <summary>
	/// App with the menus it owns, MenuManager with its prefabs, and the AudioManager.
	/// </summary>
	public static void buildMenus() {
		EngineHost.build<AudioManager>("AudioManager");

		MenuManager menuManager = EngineHost.build<MenuManager>("MenuManager");
		menuManager.creditsListItem = prefab(menuManager.creditsListItem);
		menuManager.disclaimerListItem = prefab(menuManager.disclaimerListItem);
		menuManager.friendListItem = prefab(menuManager.friendListItem);
		menuManager.fanChallengeListItem = prefab(menuManager.fanChallengeListItem);
		menuManager.warningOkOverlay = prefab(menuManager.warningOkOverlay);
		EngineHost.build<TweenHelper>("TweenHelper");

		App app = EngineHost.build<App>("App");
		app.playButton.transform.SetParent(app.mainMenu.transform, false);
		GarteNoHowTo howTo = app.howToMenu;
		howTo.pages = new GameObject[3];
		howTo.text = new TextMesh[3];
		for (int i = 0; i < 3; i++) {
			howTo.pages[i] = new GameObject("page" + (i + 1));
			howTo.pages[i].transform.parent = howTo.transform;
			howTo.text[i] = howTo.pages[i].AddComponent<TextMesh>();
		}
		buildFanChallenge(app, menuManager);
		buildRankings(app);
		buildChangeCountry(menuManager, app.fanChallengeTile.flagHolder.FlagSprites);
	}

	/// <summary>
	/// The change-country list's row prefab: a Button to tap, and the flags of every team.
	/// </summary>
	private static void buildChangeCountry(MenuManager menuManager, Sprite[] flags) {
		menuManager.countryListItem = prefab(menuManager.countryListItem);
		menuManager.countryListItem.gameObject.AddComponent<Button>();
		menuManager.countryListItem.flagHolder.FlagSprites = flags;
	}

	/// <summary>
	/// The fan-challenge tile on the main menu with its four rows, and the rankings screen with its
	/// two panels; each flag holder holds a flag for every team.
	/// </summary>
	private static void buildRankings(App app) {
		MainMenuFanChallengeTile tile = app.fanChallengeTile;
		tile.transform.parent = app.mainMenu.transform;
		tile.items = new FanChallengeTileItem[4];
		for (int i = 0; i < 4; i++) {
			tile.items[i] = EngineHost.build<FanChallengeTileItem>("item" + (i + 1));
			tile.items[i].transform.parent = tile.transform;
		}
		app.rankingAllTime.transform.parent = app.rankingsMenu.transform;
		app.rankingLastWeek.transform.parent = app.rankingsMenu.transform;
		Sprite[] flags = TeamsStore.retrieveAllTeams().Select(team => Resources.Load<Sprite>("Flags/" + team.id)).ToArray();
		tile.flagHolder.FlagSprites = flags;
		app.rankingAllTime.flagHolder.FlagSprites = flags;
		app.rankingLastWeek.flagHolder.FlagSprites = flags;
		foreach (GameObject icon in new[] { tile.loadingIcon, app.rankingAllTime.loadingIcon, app.rankingLastWeek.loadingIcon }) {
			icon.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Menus/loading");
		}
	}

	/// <summary>
	/// The pitch with its camera, goalkeeper, ball manager and player (GameScene), EntityManager
	/// with the prefabs of the HUD, the overlays and the defenders, and Game, the scene's start.
	/// </summary>
	public static void buildGame() {
		GameScene.build();

		EntityManager entityManager = new GameObject("EntityManager").AddComponent<EntityManager>();
		entityManager.worldDomHUD = EngineHost.prefab<WorldDomHUD>("WorldDomHUD");
		entityManager.howToPlayOverlay = EngineHost.prefab<HowToPlayOverlay>("HowToPlayOverlay");
		entityManager.worldDomPauseOverlay = EngineHost.prefab<WorldDomPauseOverlay>("WorldDomPauseOverlay");
		entityManager.worldDomTieOverlay = EngineHost.prefab<WorldDomDrawOverlay>("WorldDomDrawOverlay");
		entityManager.worldDomHalfTimeOverlay = EngineHost.prefab<WorldDomHalfTimeOverlay>("WorldDomHalfTimeOverlay");
		entityManager.worldDomEndGameOverlay = EngineHost.prefab<WorldDomEndGameOverlay>("WorldDomEndGameOverlay");
		entityManager.postMatchUpsellOverlay = EngineHost.prefab<PostMatchUpsellOverlay>("PostMatchUpsellOverlay");
		entityManager.worldDomPostMatchOverlay = EngineHost.prefab<WorldDomPostMatchOverlay>("WorldDomPostMatchOverlay");
		foreach (WorldDomItemStar star in entityManager.worldDomEndGameOverlay.GetComponentsInChildren<WorldDomItemStar>()) {
			star.enabledStar.AddComponent<SpriteRenderer>().sprite = Resources.Load("starOn", typeof(Sprite)) as Sprite;
			star.disabledStar.AddComponent<SpriteRenderer>().sprite = Resources.Load("starOff", typeof(Sprite)) as Sprite;
		}

		SoccerPlayer defender = GameScene.soccerPlayer(EngineHost.prefab<PlayerBuilder>("Defender"));
		BoxCollider body = defender.gameObject.AddComponent<BoxCollider>();
		body.isTrigger = true;
		body.size = new Vector3(0.5f, 1.8f, 0.4f);
		body.center = new Vector3(0f, 0.9f, 0f);
		entityManager.defender = defender;

		Game game = new GameObject("Game").AddComponent<Game>();
		game.gameCamera = GameObject.Find("Main Camera").GetComponent<GameCamera>();
		game.ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();
		game.goalKeeper = GameObject.Find("GoalKeeper").GetComponent<GoalKeeper>();
		game.player = GameObject.Find("Player").GetComponent<SoccerPlayer>();
	}

	/// <summary>
	/// The build fills a prefab field with a child in the scene; a scene file holds a prefab there,
	/// out of the scene: this makes one in its place.
	/// </summary>
	public static T prefab<T>(T child) where T : Component {
		Object.Destroy(child.gameObject);
		return EngineHost.prefab<T>(child.name);
	}

	private static readonly string[] merchKeys = { "merchPoster", "merchScarf", "merchBadge", "merchFlag", "merchMug", "merchCap", "merchShirt", "merchKeyring", "merchBobbleHat", "merchPennant", "merchWristband", "merchFoamHand", "merchAwayShirt", "merchSocks", "merchBall", "merchProgramme", "merchBanner", "merchThirdShirt", "merchCalendar", "merchTrainingTop", "merchSeasonTicket", "merchGloves", "merchBoots", "merchTracksuit", "merchMascot", "merchStatue", "merchTrophy" };
	private static readonly string[] skinColours = { "light", "medium", "dark" };
	private static readonly string[] shirtPatterns = { "plain", "vstripe", "hstripe", "sleeves" };

	/// <summary>
	/// The fan challenge's parts of the Menus scene: the fan challenge menu's prefab, the rows, the
	/// merchandise, the avatars, the pre-match card and the main menu's button.
	/// </summary>
	private static void buildFanChallenge(App app, MenuManager menuManager) {
		menuManager.fanChallengeTableListItem = prefab(menuManager.fanChallengeTableListItem);
		menuManager.fanChallengeTableFixtureListItem = prefab(menuManager.fanChallengeTableFixtureListItem);
		menuManager.fanChallengeTablePanelListItem = prefab(menuManager.fanChallengeTablePanelListItem);
		menuManager.fanTeamListItem = prefab(menuManager.fanTeamListItem);

		app.fanChallengeButton.transform.parent = app.mainMenu.transform;
		Object.Destroy(app.fanChallengeMenuPrefab.gameObject);
		FanChallengeFixtureMenu menu = EngineHost.prefab<FanChallengeFixtureMenu>("FanChallengeFixtureMenu");
		menu.rankLevels = sprites("Ranks/rank", new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" });
		dress(menu.playerTeamCharacter);
		dress(menu.opponentTeamCharacter);
		menu.newMerchBox.gameObject.AddComponent<Animation>();
		place(menu.detailsBox, menu.nameField, menu.levelField, menu.fanField, menu.rankField, menu.rankRenderer, menu.aboutButton);
		place(menu.fixtureBox, menu.fixtureLoader, menu.fixtureDetails, menu.fixtureDetailsOffline, menu.schedulingPanel);
		place(menu.fixtureDetails.transform, menu.playerTeamField, menu.opponentTeamField, menu.playerTeamCharacter, menu.opponentTeamCharacter, menu.resultsToDateBar, menu.timeRemainingField, menu.playButton);
		place(menu.fixtureDetailsOffline.transform, menu.aboutButtonOffline);
		place(menu.schedulingPanel.transform, menu.schedulingTitle, menu.schedulingBody);
		place(menu.tableBox, menu.tablePanelTitle, menu.tablePanel, menu.tableLoader, menu.tableConnectionWarning, menu.tableButton);
		place(menu.tableConnectionWarning.transform, menu.connectionError);
		place(menu.merchBox, menu.merchPanelTitle, menu.merchStats, menu.latestMerchPosition, menu.merchButton);
		place(menu.newMerchBox, menu.newMerchFloater, menu.merchUnlockedText);
		place(menu.aboutPanel.transform, menu.aboutTitle, menu.aboutBody);
		app.fanChallengeMenuPrefab = menu;

		MerchandiseManager merch = EngineHost.build<MerchandiseManager>("MerchandiseManager");
		merch.shirtTypes = shirtPatterns;
		merch.topShirtSprites = sprites("Merchandise/shirtTop_", shirtPatterns);
		merch.merchKeys = merchKeys;
		merch.merchPrefabs = new MerchandiseItem[merchKeys.Length];
		for (int i = 0; i < merchKeys.Length; i++) {
			merch.merchPrefabs[i] = merchItem(merchKeys[i]);
		}

		AvatarManager avatars = EngineHost.build<AvatarManager>("AvatarManager");
		avatars.shirtNames = shirtPatterns;
		avatars.maleShirtVariants = sprites("Avatars/maleShirt_", shirtPatterns);
		avatars.femaleShirtVariants = sprites("Avatars/femaleShirt_", shirtPatterns);
		Object.Destroy(app.fanChallengePreMatchMenu.player.gameObject);
		FanChallengePreMatchPlayer player = EngineHost.build<FanChallengePreMatchPlayer>("player");
		player.transform.parent = app.fanChallengePreMatchMenu.transform;
		player.rankLevels = menu.rankLevels;
		app.fanChallengePreMatchMenu.player = player;
		// The merchandise screen's info panel shows when an item is tapped.
		app.merchandiseMenu.infoPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// A merchandise prefab drawn with the key's sprites; the shirts are MerchandiseShirtItems.
	/// </summary>
	public static MerchandiseItem merchItem(string key) {
		MerchandiseItem item = key.EndsWith("Shirt") ? EngineHost.prefab<MerchandiseShirtItem>(key) : EngineHost.prefab<MerchandiseItem>(key);
		item.gameObject.AddComponent<Button>();
		item.topSprite = item.bottomSprite = sprites("Merchandise/", new[] { key })[0];
		dress(item.fixtureCharacter);
		return item;
	}

	private static void dress(FixtureCharacterShow show) {
		show.faceNames = skinColours;
		show.faceSprites = sprites("Characters/face_", skinColours);
		show.shirtNames = shirtPatterns;
		show.shirtSprites = sprites("Characters/shirt_", shirtPatterns);
	}

	/// <summary>
	/// Puts the menu's parts inside the boxes that slide them, as the scene's hierarchy does.
	/// </summary>
	private static void place(Transform box, params Object[] parts) {
		foreach (Object part in parts) {
			(part is GameObject ? ((GameObject)part).transform : ((Component)part).transform).parent = box;
		}
	}

	private static Sprite[] sprites(string path, string[] names) {
		Sprite[] result = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++) {
			result[i] = Resources.Load(path + names[i], typeof(Sprite)) as Sprite;
		}
		return result;
	}
}
