/*
 * Drives the Menus scene through EngineHost and checks the settings screen and the screens it
 * opens. It then tests audio muting, scroll clamping, bread crumbs, value bars, name lookups and
 * the friend list on their own. Most tests start from startMenus, which resets the host and loads
 * the scene, and act only through tap, which advances two frames after each press before anything
 * is asserted. Screen switching is checked through activeSelf on the menu objects, and text by
 * comparing it with StringsStore entries. Component tests instead build single objects with
 * EngineHost.build after a reset, without loading the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings screens of the Menus scene, the sound, and the library parts joined with them.
/// </summary>
public class SettingsMenuTests {

	/// <summary>
	/// Returns the App singleton after two frames. Each test that calls it again starts from a
	/// freshly loaded scene, not from the screen the earlier taps left open.
	/// </summary>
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
		// The dump holds the printed object paths and texts, so Contains only checks that each
		// label text appears somewhere in it.
		string screen = EngineHost.dump();
		foreach (string key in new[] { "credits", "disclaimer", "support", "moreGames", "howTo", "changeCountry", "changeFanTeam" }) {
			Assert.Contains(StringsStore.retrieve(key), screen);
		}
		// With version 1.2 and build 34, for example, the expected text reads "v1.2 b34".
		Assert.Equal("v" + AppConfig.version + " b" + AppConfig.buildNumber, settings.versionText.text);

		// The help button opens the support address, and the recorded URLs must come in the same
		// order as the taps.
		tap(settings.helpButton);
		tap(settings.moreGamesButton);
		Assert.Equal(new[] { AppConfig.supportUrl, AppConfig.moreGamesUrl }, Application.openedUrls);

		tap(settings.changeCountryButton);
		Assert.True(app.changeCountryMenu.gameObject.activeSelf);
		Assert.False(settings.gameObject.activeSelf);
		tap(app.changeCountryMenu.backButton);
		Assert.True(settings.gameObject.activeSelf);

		// Restarts between cases so each button is tapped from the settings screen as it is first
		// shown.
		startMenus();
		tap(App.instance.settingsMenu.changeFanTeamButton);
		Assert.True(App.instance.changeFanTeamMenu.gameObject.activeSelf);

		startMenus();
		tap(App.instance.settingsMenu.backButton);
		Assert.True(App.instance.mainMenu.gameObject.activeSelf);
		Assert.False(App.instance.settingsMenu.gameObject.activeSelf);
		// The main menu's back button leads to settings, so each of the two screens leads back to
		// the other.
		tap(App.instance.mainMenu.backButton);
		Assert.True(App.instance.settingsMenu.gameObject.activeSelf);
	}

	/// <summary>
	/// Shared by the credits and disclaimer tests. Opening must hide settings, the scroll must hold
	/// exactly one TextMesh per newline-separated line of the string in the same order, and back
	/// must restore settings.
	/// </summary>
	private static void checkListScreen(Button open, Menu screen, string key) {
		App app = App.instance;
		tap(open);
		Assert.True(screen.gameObject.activeSelf);
		Assert.False(app.settingsMenu.gameObject.activeSelf);
		// A trailing newline would add an empty last line, which would then need a matching empty
		// row.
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
		// The first page is index 0. Each next tap advances one page and wraps from 2 back to 0,
		// so the sequence 1, 2, 0, 1 covers the wrap, with exactly one page active at each step.
		foreach (int page in new[] { 1, 2, 0, 1 }) {
			tap(howTo.nextButton);
			Assert.Equal(new[] { page == 0, page == 1, page == 2 }, howTo.pages.Select(p => p.activeSelf).ToArray());
		}
		tap(howTo.backButton);
		Assert.False(howTo.gameObject.activeSelf);
		Assert.True(app.settingsMenu.gameObject.activeSelf);
	}

	/// <summary>
	/// Collects the sources under the AudioManager that are playing this clip. Single then means
	/// one sound per tap, and Empty means silence.
	/// </summary>
	private static AudioSource[] playing(AudioClip clip) {
		return AudioManager.instance.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying && s.clip == clip).ToArray();
	}

	[Fact]
	public void tapsPlayTheButtonSoundAndMuteIsStoredWhileLoopsRunSilent() {
		App app = startMenus();
		AudioManager audio = AudioManager.instance;
		tap(app.settingsMenu.helpButton);
		Assert.Single(playing(audio.buttonPress));

		audio.startCrowd();
		// Muting stops the button sound that is already playing but leaves the crowd loop running
		// at volume zero, and it stores the state as the integer 1.
		audio.toggleMute();
		Assert.Empty(playing(audio.buttonPress));
		tap(app.settingsMenu.helpButton);
		Assert.Empty(playing(audio.buttonPress));
		AudioSource crowd = Assert.Single(playing(audio.crowdBackground));
		Assert.Equal(0, crowd.volume);
		Assert.Equal(1, SettingsStore.retrieveSetting<int>(SettingsIds.isMuted));

		// Reloading the scene without a reset keeps the stored mute, so a tap stays silent until
		// toggleMute is called again.
		EngineHost.loadScene("Menus");
		EngineHost.step();
		tap(App.instance.settingsMenu.helpButton);
		Assert.Empty(playing(AudioManager.instance.buttonPress));
		AudioManager.instance.toggleMute();
		tap(App.instance.settingsMenu.helpButton);
		Assert.Single(playing(AudioManager.instance.buttonPress));

		// A sound asked for in an Awake that runs before the manager's own.
		EngineHost.reset();
		PlaysOnAwake early = EngineHost.prefab<PlaysOnAwake>("early");
		EngineHost.prefab<AudioManager>("AudioManager").transform.parent = early.transform;
		// The manager prefab is a child of the early object, so both wake from one Instantiate,
		// and the test expects the sound to play anyway.
		Object.Instantiate(early);
		Assert.Single(playing(AudioManager.instance.buttonPress));
	}

	class PlaysOnAwake : MonoBehaviour {
		void Awake() => AudioManager.instance.play(AudioIds.buttonPress);
	}

	[Fact]
	public void scrollKeepsItsContentWithinTheClipArea() {
		App app = startMenus();
		tap(app.settingsMenu.aboutUsButton);
		Transform credits = app.creditsMenu.GetComponentInChildren<Scroll>().transform;
		// The rows total 125 per line, less the 1450 tall area. This must be positive, or the
		// clamp at the far end below could not be reached.
		float overflow = 125 * StringsStore.retrieve("creditsCopy").Split('\n').Length - 1450;
		Assert.True(overflow > 0);
		// A 100 pixel upward swipe, made in two moves, shifts the content from its rest position
		// of 700 by that distance scaled from screen pixels to display units.
		EngineHost.swipe(new[] { new Vector2(320, 300), new Vector2(320, 350), new Vector2(320, 400) });
		Assert.Equal(700 + 100 * Dimensions.displayHeight / Screen.height, credits.localPosition.y, 3);
		// A 900 pixel swipe overshoots and is clamped at 700 plus the overflow, and the swipe back
		// down then stops at 700.
		EngineHost.swipe(new[] { new Vector2(320, 100), new Vector2(320, 1000) });
		Assert.Equal(700 + overflow, credits.localPosition.y, 3);
		EngineHost.swipe(new[] { new Vector2(320, 1000), new Vector2(320, 0) });
		Assert.Equal(700, credits.localPosition.y, 3);

		// A list shorter than its area stays put.
		tap(app.creditsMenu.backButton);
		tap(app.settingsMenu.disclaimerButton);
		Transform disclaimer = app.disclaimerMenu.GetComponentInChildren<Scroll>().transform;
		EngineHost.swipe(new[] { new Vector2(320, 300), new Vector2(320, 600) });
		Assert.Equal(700, disclaimer.localPosition.y, 3);
	}

	/// <summary>
	/// Orders the crumbs by x so indexes read left to right. Returns 1 for each crumb whose active
	/// child is shown and passes the positions back through xs.
	/// </summary>
	private static float[] crumbsLit(BreadCrumbs crumbs, out float[] xs) {
		Crumb[] all = crumbs.GetComponentsInChildren<Crumb>().OrderBy(c => c.transform.localPosition.x).ToArray();
		xs = all.Select(c => c.transform.localPosition.x).ToArray();
		return all.Select(c => c.activeCrumb.activeSelf ? 1f : 0f).ToArray();
	}

	[Fact]
	public void breadCrumbsCentreEvenAndOddCountsAndFlipTheirIndexing() {
		EngineHost.reset();
		float[] xs;
		BreadCrumbs odd = EngineHost.build<BreadCrumbs>("odd");
		odd.crumb = EngineHost.build<Crumb>("crumb").gameObject;
		odd.init(3);
		// Three crumbs sit 75 apart, centred on 0, and init lights the leftmost.
		Assert.Equal(new float[] { 1, 0, 0 }, crumbsLit(odd, out xs));
		Assert.Equal(new float[] { -75, 0, 75 }, xs);
		odd.setIndex(2);
		Assert.Equal(new float[] { 0, 0, 1 }, crumbsLit(odd, out xs));

		BreadCrumbs even = EngineHost.build<BreadCrumbs>("even");
		even.crumb = EngineHost.build<Crumb>("crumb").gameObject;
		even.flipIndexing = true;
		even.init(4);
		Assert.Equal(new float[] { 1, 0, 0, 0 }, crumbsLit(even, out xs));
		// Four crumbs are also 75 apart around 0, on half steps that end on the next higher whole
		// number: -112.5 becomes -112 and 37.5 becomes 38.
		Assert.Equal(new float[] { -112, -37, 38, 113 }, xs);
		// With flipIndexing, index 0 lights the rightmost crumb and 3 the leftmost, which is the
		// crumb lit after init.
		even.setIndex(0);
		Assert.Equal(new float[] { 0, 0, 0, 1 }, crumbsLit(even, out xs));
		even.setIndex(3);
		Assert.Equal(new float[] { 1, 0, 0, 0 }, crumbsLit(even, out xs));
	}

	[Fact]
	public void valueBarsMoveTowardTheirTargetsAndTheDoubleEndedOneSplitsItsSpeed() {
		EngineHost.reset();
		ValueBarTextured bar = EngineHost.build<ValueBarTextured>("bar");
		bar.init("Power", 0.2f);
		// The target is 0.3 from a start of 0.2. Five frames reach 0.25, so the fill moves 0.01 a
		// frame and stops at the target.
		bar.addValue(0.1f);
		EngineHost.step(5);
		Assert.Equal(0.25f, bar.fillBar.transform.localScale.x, 4);
		EngineHost.step(10);
		Assert.Equal(0.3f, bar.fillBar.transform.localScale.x, 4);
		// The bar is 315 wide and the fill grows from its left edge, so a fill of 0.3 is centred
		// at (0.3 - 1) / 2 of the width.
		Assert.Equal(-0.35f * 315, bar.fillBar.transform.localPosition.x, 2);
		// Adding 5 overshoots, and the fill is clamped at 1.
		bar.addValue(5);
		EngineHost.run(5);
		Assert.Equal(1, bar.fillBar.transform.localScale.x);

		ValueBarTexturedDoubleEnded both = EngineHost.build<ValueBarTexturedDoubleEnded>("both");
		both.init("Results");
		// Both sides finish together. After 20 frames the left is at half of 0.4 and the right at
		// half of 0.1, so each moves at a speed set by its own target, and both stop between
		// frames 40 and 41.
		both.setTargetValues(0.4f, 0.1f);
		EngineHost.step(20);
		Assert.Equal(0.2f, both.fillBarLeft.transform.localScale.x, 3);
		Assert.Equal(0.05f, both.fillBarRight.transform.localScale.x, 3);
		Assert.True(both.isMoving());
		EngineHost.step(21);
		Assert.False(both.isMoving());
		// The left fill grows from the left edge and the right fill from the right edge, so the
		// right one is centred at (1 - 0.1) / 2 of the width.
		Assert.Equal(-0.3f * 315, both.fillBarLeft.transform.localPosition.x, 2);
		Assert.Equal(0.45f * 315, both.fillBarRight.transform.localPosition.x, 2);

		// With the left side already at its target, the finish animation plays where the fills meet.
		both.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "hit" };
		both.Awake();
		both.setValues(0.5f, 0.5f);
		both.setTargetValues(0.5f, 0.3f, true);
		EngineHost.step(30);
		// The expected x works out to 39.375.
		Assert.Equal(-0.25f * 315 + 0.6f * 315 * 0.5f / 0.8f, both.finishedMovingAnimTransform.localPosition.x, 2);
	}

	[Fact]
	public void lookupsByNameFallBackAsTheirCallersExpect() {
		EngineHost.reset();
		CountryListItem item = EngineHost.build<CountryListItem>("country");
		item.flagHolder.FlagSprites = new[] { new Sprite { name = "eng" }, new Sprite { name = "fra" } };
		// The label is the string for the key, and the flag is picked by sprite name. An unknown
		// code falls back to the first sprite.
		item.init("credits", "fra");
		Assert.Equal("Credits", item.label.text);
		Assert.Equal("fra", item.flag.sprite.name);
		item.init("credits", "xyz");
		Assert.Equal("eng", item.flag.sprite.name);

		AvatarManager avatars = EngineHost.build<AvatarManager>("AvatarManager");
		avatars.shirtNames = new[] { "plain", "hstripe" };
		avatars.maleShirtVariants = new[] { new Sprite(), new Sprite() };
		avatars.femaleShirtVariants = new[] { new Sprite(), new Sprite() };
		// The index of the shirt name in shirtNames picks the variant, taken from the female list
		// when the first argument is false. An unknown name gives -1.
		Assert.Same(avatars.femaleShirtVariants[1], AvatarManager.instance.getShirtVariant(false, "hstripe"));
		Assert.Equal(-1, avatars.getIndexForShirtType("none"));

		Assert.Equal("shirt_def_hor_512", KitManager.GetDefenderShirtTextureForCode("hstripe").name);
		// A null code gives the arms texture.
		Assert.Equal("shirt_def_arms_512", KitManager.GetDefenderShirtTextureForCode(null).name);
	}

	[Fact]
	public void friendListShowsOneRowPerFriendAndReplacesThemOnInit() {
		startMenus();
		FriendList list = EngineHost.build<FriendList>("friends");
		// Each friend gets one cloned row under the scroll, and the fade overlay is shown.
		list.init(new[] { new UserData { name = "Ann" }, new UserData { name = "Bob" } });
		EngineHost.step();
		Assert.Contains("friends/scroll/friendListItem(Clone)/nameText: Bob", EngineHost.dump());
		Assert.True(list.fadeOverlay.activeSelf);
		// A second init removes the earlier rows instead of adding to them.
		list.init(new[] { new UserData { name = "Cy" } });
		EngineHost.step();
		Assert.Equal(new[] { "Cy" }, list.GetComponentsInChildren<FriendListItem>().Select(f => f.nameText.text).ToArray());
	}
}
