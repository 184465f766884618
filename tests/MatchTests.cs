/*
 * Drives the Game scene in an in-process engine host and checks a World Domination match from
 * kickoff to the end screen, including pause, half time, the golden ball, stars, stored progress,
 * achievements, analytics and the result sent to the server. The helpers start a match at a stored
 * level index, shoot by building a screen swipe through the ball, and end each half by calling the
 * game controller's endTime instead of waiting. Most tests chain start, then shoot or playTo, then
 * lose or continue taps. With fresh=false, start skips the reset, so progress and counters stored
 * by an earlier match in the same test carry into the next one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The World Domination match of the Game scene, started from the main menu's play button.
/// </summary>
public class MatchTests {

	/// <summary>
	/// Stores the level index before loading Game so the match is built for that level, then runs
	/// four seconds of frames so the ball and clock exist before callers look them up.
	/// </summary>
	private static Game start(int level = 1, bool fresh = true) {
		if (fresh) {
			EngineHost.reset();
			Scenes.register();
			// With hasShownHowTo stored, the how-to overlay stays closed; the first test skips
			// start and so sees it.
			SettingsStore.storeSetting(SettingsIds.hasShownHowTo, true);
		}
		SettingsStore.storeSetting(SettingsIds.worldDomLastMatchIndex, level);
		EngineHost.loadScene("Game");
		EngineHost.run(4f);
		return Game.instance;
	}

	private static string screen() {
		return EngineHost.dump();
	}

	private static string clock() {
		return GameObject.Find("clockText").GetComponent<TextMesh>().text;
	}

	private static Ball ball() {
		// Once a match goes to the golden ball, the spawned object is GoldenBall(Clone), so both
		// names are tried.
		return (GameObject.Find("Ball(Clone)") ?? GameObject.Find("GoldenBall(Clone)")).GetComponent<Ball>();
	}

	// A swipe up through the ball toward (x, 0, 0) on the goal line: 3 scores, 0 is saved, 6 is wide.
	private static void shoot(float x, float seconds = 4f) {
		// The ball is dropped to y = 0 so the aim direction lies on the ground plane like the
		// target (x, 0, 0).
		Vector3 spot = ball().transform.position;
		spot.y = 0f;
		Vector2 from = Camera.main.WorldToScreenPoint(spot);
		// step is a 100-pixel screen vector along the projection of one world unit from the ball
		// toward the target; for x = 3 it points at the right of the goal mouth.
		Vector2 step = ((Vector2)Camera.main.WorldToScreenPoint(spot + (new Vector3(x, 0f, 0f) - spot).normalized) - from).normalized * 100f;
		// The four points run from two steps behind the ball to one step past it, so the swipe
		// crosses the ball heading at the target.
		EngineHost.swipe(new[] { from - step * 2f, from - step, from, from + step });
		EngineHost.run(seconds);
	}

	// Both halves ended by the game's endTime, with the ball's goals in the first.
	private static void playTo(int goals) {
		// Dispatching ball-in-goal credits a goal at once without the ball moving, so the goals
		// all land in the first half.
		for (int i = 0; i < goals; i++)
			MessageBus.instance.dispatchBallInGoal(ball());
		Game.instance.gameController.endTime();
		// The first endTime brings up half time, continue starts the second half, and after two
		// seconds the second endTime ends the match; the final step lets the end screen appear.
		EngineHost.tap("continueButton");
		EngineHost.run(2f);
		Game.instance.gameController.endTime();
		EngineHost.step();
	}

	// A level match lost: the golden ball goes nowhere.
	private static void lose() {
		playTo(0);
		// A 0-goal playTo ends level; continue from the draw screen starts the golden ball, and
		// announcing that ball destroyed ends the match without a goal.
		EngineHost.tap("continueButton");
		MessageBus.instance.dispatchBallDestroyed(ball());
		EngineHost.step();
	}

	private static bool reported(AchievementIds id) {
		// Only a report at 100 percent counts as the achievement being unlocked.
		return Social.reportedProgress.Contains((id.ToString(), 100.0));
	}

	[Fact]
	public void theFirstHalfShowsTheHowToOnceAndCountsBothSidesGoals() {
		EngineHost.reset();
		Scenes.register();
		EngineHost.loadScene("Menus");
		EngineHost.step();
		EngineHost.tap("backButton");
		EngineHost.run(1f);
		EngineHost.tap("playButton");
		EngineHost.run(4f);
		Assert.Equal(FormationsStore.retrieveCameraPosition(0).cameraPosition, Camera.main.transform.position);
		Assert.Contains("How to play", screen());
		Assert.Equal("1:30", clock());

		EngineHost.tap("continueButton");
		shoot(3f);
		Assert.Contains("You 1 - 0 USA", screen());
		// Late in the first half the wide shot's message shows within a second, and the next three
		// seconds bring the opponent's goal.
		EngineHost.run(57f);
		shoot(6f, 1f);
		Assert.Contains("Wide!", screen());
		EngineHost.run(3f);
		Assert.Contains("You 1 - 1 USA", screen());

		// Reloading without a reset keeps the stored how-to flag, so the overlay does not show a
		// second time.
		EngineHost.loadScene("Game");
		EngineHost.run(4f);
		Assert.DoesNotContain("How to play", screen());
		Assert.NotNull(GameObject.Find("Ball(Clone)"));
	}

	[Fact]
	public void pauseResumesRestartsAndQueuesTheHowToAfterTheBall() {
		Game game = start();
		// A tenth of a second leaves the ball in flight, so pausing can be checked to freeze both
		// the ball and the clock.
		shoot(3f, 0.1f);
		Transform flying = ball().transform;
		Vector3 at = flying.position;
		EngineHost.tap("pauseButton");
		string paused = clock();
		EngineHost.run(2f);
		Assert.Contains("Paused", screen());
		Assert.Equal(paused, clock());
		Assert.Equal(at, flying.position);
		EngineHost.tap("resumeButton");
		EngineHost.run(3f);
		Assert.DoesNotContain("Paused", screen());
		Assert.NotEqual(paused, clock());
		Assert.Contains("You 1 - 0 USA", screen());

		EngineHost.tap("pauseButton");
		// A how-to asked for while paused is held back until the next shot has played out.
		EngineHost.tap("howToButton");
		Assert.DoesNotContain("How to play", screen());
		shoot(0f);
		Assert.Contains("How to play", screen());
		EngineHost.tap("continueButton");

		EngineHost.tap("pauseButton");
		EngineHost.tap("restartButton");
		Assert.NotSame(game, Game.instance);
	}

	[Fact]
	public void halfTimeSetsUpTheSecondHalf() {
		start();
		EngineHost.run(90f);
		MatchData data = GoalKeeperStateMachine.matchData;
		Assert.Contains("Half time", screen());
		// At half time the keeper still has its first-half speed and no defender has been spawned
		// yet; continue switches the keeper to its second-half values and adds the defender.
		Assert.Equal(data.firstHalfGKSpeed, data.gkSpeed);
		Assert.Null(GameObject.Find("Defender(Clone)"));

		EngineHost.tap("continueButton");
		Assert.Equal(new[] { data.secondHalfGKSpeed, data.secondHalfGKSideSpeed, data.secondHalfGKDiveLength }, new[] { data.gkSpeed, data.gkSideSpeed, data.gkDiveLength });
		Assert.NotNull(GameObject.Find("Defender(Clone)"));
		EngineHost.run(3f);
		Assert.Equal(FormationsStore.retrieveCameraPosition(data.secondHalfCameraId).cameraPosition, Camera.main.transform.position);
		Assert.Contains("2nd half", screen());
		Assert.StartsWith("1:2", clock());
		// The ball on the second-half spot, 5 m ahead of the camera.
		Assert.Equal(-20f, ball().transform.position.z, 3);
	}

	[Fact]
	public void aLevelScorePlaysTheGoldenBallWhoseEndEndsTheMatch() {
		start();
		EngineHost.run(90f);
		EngineHost.tap("continueButton");
		// The 93 seconds cover the second half plus time for the end screen.
		EngineHost.run(93f);
		Assert.Contains("It's a draw", screen());

		EngineHost.tap("continueButton");
		Assert.True(ball().isGolden);
		// The heartbeat clip plays on one of the AudioManager's sources while the golden ball is
		// live and stops once it scores.
		Func<bool> heartbeat = () => GameObject.Find("AudioManager").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == "heartbeat");
		Assert.True(heartbeat());
		shoot(3f, 10f);
		Assert.False(heartbeat());
		Assert.Contains("Dominated!", screen());
		Assert.True(reported(AchievementIds.goldenGoal));
	}

	[Fact]
	public void theEndKeepsTheResultReportsItAndReturnsToTheMenusAfterTheInterstitial() {
		// Port 0 lets the server pick a free port, and finally stops it even if an assertion
		// fails.
		GameServer server = GameServer.start(Path.Combine(AppContext.BaseDirectory, "sample-data.json"), 0);
		try {
			start();
			FlurryAnalytics.events.Clear();
			MoPub.shownInterstitials.Clear();
			AppConfig.serverUrl = server.address;
			// Counters start at one game, so two scored goals move them to 2 games and 2 goals and
			// mark level index 1 as just dominated.
			SettingsStore.storeSetting(SettingsIds.numberOfGames, 1);
			SettingsStore.storeSetting(SettingsIds.playerId, 1);
			shoot(3f);
			shoot(3f);
			EngineHost.run(83f);
			EngineHost.tap("continueButton");
			EngineHost.run(98f);

			Assert.True(GameObject.Find("star1/enabledStar") && GameObject.Find("star2/disabledStar"));
			Assert.Equal(1, ProgressStore.retrieveWorldDomById("wd01").stars);
			Assert.Equal(new[] { 2, 2, 1 }, new[] { SettingsIds.numberOfGames, SettingsIds.numberOfGoals, SettingsIds.justDominatedIndex }.Select(SettingsStore.retrieveSetting<int>));
			Assert.True(reported(AchievementIds.buildingBlocks) && !reported(AchievementIds.cap1));
			Assert.Contains(FlurryAnalytics.events, e => e.Key == "World Domination - Level 1 dominated" && e.Value["rating"] == "one star");
			// The result is posted on another thread, so frames are stepped for up to 100 × 20 ms
			// until the server has it.
			for (int i = 0; i < 100 && server.worldDomResults.Count == 0; i++) {
				EngineHost.step();
				System.Threading.Thread.Sleep(20);
			}
			Assert.Equal(2, (int)server.worldDomResults.Single()["playerGoals"]);

			// The first continue shows the level screen; the second shows one interstitial and
			// then loads Menus.
			EngineHost.tap("continueButton");
			Assert.Contains("Level 1", screen());
			EngineHost.tap("continueButton");
			Assert.Equal(new[] { AdUnitIds._interstitialAdUnitId }, MoPub.shownInterstitials);
			Assert.Equal("Menus", Application.loadedLevelName);
		} finally {
			server.stop();
		}
	}

	[Fact]
	public void theOpponentScoresInEqualSlotsOneGoalACall() {
		// Three goals over 180 s fall due at 45, 90 and 135 s, but each call adds at most one
		// goal. The call at 179 s owes all three yet returns 2, one more than the last answer, and
		// the next call reaches 3. After stopScoring the count stays at 0.
		WorldDomOpponentScorer scorer = new WorldDomOpponentScorer(3, 180f);
		Assert.Equal(0, scorer.getScore(44f));
		Assert.Equal(1, scorer.getScore(45f));
		Assert.Equal(2, scorer.getScore(179f));
		Assert.Equal(3, scorer.getScore(179f));
		Assert.Equal(3, scorer.getScore(180f));
		scorer = new WorldDomOpponentScorer(3, 180f);
		scorer.stopScoring();
		Assert.Equal(0, scorer.getScore(180f));
	}

	[Fact]
	public void starsGoByTheMarginAndOnlyABetterResultIsKept() {
		start();
		// Three goals give two stars. A later two-goal match does not replace the stored three
		// goals, and five goals raise the result to three stars.
		playTo(3);
		Assert.Equal(2, ProgressStore.retrieveWorldDomById("wd01").stars);
		start(1, false);
		playTo(2);
		Assert.Equal(3, ProgressStore.retrieveWorldDomById("wd01").playerGoals);
		start(1, false);
		playTo(5);
		Assert.Equal(3, ProgressStore.retrieveWorldDomById("wd01").stars);
		Assert.Equal(5, ProgressStore.retrieveWorldDomById("wd01").playerGoals);
	}

	[Fact]
	public void theUpsellFollowsTwoLossesInARowOnOneLevel() {
		start();
		playTo(1);
		start(1, false);
		// One loss after a win shows no upsell; a second loss in a row on the same level shows the
		// Better boots offer with Striker, and replay builds a new Game.
		lose();
		EngineHost.tap("continueButton");
		Assert.DoesNotContain("Better boots", screen());
		start(1, false);
		lose();
		EngineHost.tap("continueButton");
		Assert.Contains("Better boots", screen());
		Assert.Contains("Striker", screen());
		EngineHost.tap("continueButton");
		Game game = Game.instance;
		EngineHost.tap("replayButton");
		Assert.NotSame(game, Game.instance);
	}

	[Fact]
	public void achievementsFireOnTheGameThatCrossesTheirThreshold() {
		start();
		// From 24 games and 45 goals, one five-goal match reaches 25 games and 50 goals, which
		// unlocks cap25 and wonderKid.
		SettingsStore.storeSetting(SettingsIds.numberOfGames, 24);
		SettingsStore.storeSetting(SettingsIds.numberOfGoals, 45);
		playTo(5);
		Assert.True(reported(AchievementIds.cap25) && reported(AchievementIds.wonderKid));
		Assert.False(reported(AchievementIds.cap1) || reported(AchievementIds.parkingTheBus) || reported(AchievementIds.onARoll));

		// The fresh start clears the game count, so this loss at level 16 is counted as a first
		// game for cap1; the later win at 16 unlocks onARoll, and a win at level 18 unlocks
		// worldDominator.
		start(16);
		lose();
		Assert.True(reported(AchievementIds.cap1) && reported(AchievementIds.parkingTheBus));
		Assert.False(reported(AchievementIds.onARoll));
		start(16, false);
		playTo(1);
		Assert.True(reported(AchievementIds.onARoll));

		start(18, false);
		playTo(1);
		Assert.True(reported(AchievementIds.worldDominator));
	}

	[Fact]
	public void theEndOfAHalfWaitsForTheBallInPlay() {
		start();
		shoot(3f, 0.2f);
		// endTime while the shot is still in the air is held until the ball's play ends.
		Game.instance.gameController.endTime();
		EngineHost.step();
		Assert.DoesNotContain("Half time", screen());
		EngineHost.run(4f);
		Assert.Contains("Half time", screen());
	}
}
