/*
 * Runs a two-half World Domination match against an opponent whose goals come from a time
 * schedule. init resets the score, sets first-half goalkeeper values and formation, subscribes to
 * ball events and pauses until the camera intro ends. Play then starts, after a first-time how-to
 * if needed. A half ends only once no balls remain. The first end shows half time and sets up the
 * second half. The second end either starts a golden-ball draw or calls endGame. endGame rates
 * stars, stores progress and leads through the end, upsell and post-match overlays, an optional
 * interstitial ad, and back to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldDomGameController : GameController
{
	/// <summary>
	/// Set only by endGame for a positive goal difference; otherwise it keeps its starting value of
	/// 0.
	/// </summary>
	private int stars;
	private WorldDomHUD worldDomHUD;
	private WorldDomHalfTimeOverlay worldDomHalfTimeOverlay;
	private WorldDomDrawOverlay worldDomDrawOverlay;
	private WorldDomPauseOverlay worldDomPauseOverlay;
	private WorldDomEndGameOverlay worldDomEndGameOverlay;
	private PostMatchUpsellOverlay postMatchUpsellOverlay;
	private WorldDomOpponentScorer opponentScorer;
	/// <summary>
	/// Decides whether a half end is half time or full time, and whether first-half time is added
	/// to elapsed time for the opponent scorer.
	/// </summary>
	private bool halfTimeGone = false;
	
	/// <summary>
	/// These static fields outlive a scene reload such as restartMatch. sLossStreak counts
	/// consecutive losses on one level, and sLastMatchLevel is the level of the previous finished
	/// match, or -1 if there is none.
	/// </summary>
	private static int sLossStreak = 0;
	private static int sLastMatchLevel = -1;
	private static readonly int sNumLossesForPostMatchUpsell = 2;
	
	public override void init (Match match, BallManager ballManager, Game game, GoalKeeper goalKeeper, SoccerPlayer player)
	{		
		base.init(match, ballManager, game, goalKeeper, player);
		
		match.time = GameConfig.worldDomTime;
		
		match.playerNumGoals = 0;
		match.opponentNumGoals = 0;
		match.matchConfig.matchData.gkSideSpeed = match.matchConfig.matchData.firstHalfGKSideSpeed;
		match.matchConfig.matchData.gkSpeed = match.matchConfig.matchData.firstHalfGKSpeed;
		match.matchConfig.matchData.gkDiveLength = match.matchConfig.matchData.firstHalfGKDiveLength;
		
		// The schedule spans both halves, so the opponent's target goals are spread over the whole
		// match.
		opponentScorer = new WorldDomOpponentScorer(match.opponentTargetNumGoals, GameConfig.worldDomTime * 2.0f);
		
		worldDomHUD = EntityManager.instance.instantiateWorldDomHUD();
		worldDomHUD.init(match);
		
		CameraPosition cameraPosition = game.createFormation(match.matchConfig.matchData.firstHalfFormationId, match.matchConfig.matchData.firstHalfCameraId);
		ballManager.transform.position = cameraPosition.cameraPosition;
		ballManager.transform.rotation = Quaternion.Euler(0, cameraPosition.cameraRotation.eulerAngles.y, 0);
		game.gameCamera.startCamera(cameraPosition.cameraPosition, cameraPosition.cameraRotation);
		game.gameCamera.onComplete += initGameOnGameCameraComplete;
		
		goalKeeper.transform.position = cameraPosition.goalkeeperPosition;
		goalKeeper.setGKPosition(cameraPosition.cameraPosition, cameraPosition.goalkeeperPosition);
		
		MessageBus.instance.BallDestroyed += ballDestroyed;
		MessageBus.instance.BallInGoal += ballInGoal;
		
		AudioManager.instance.startCrowd();
		
		// The game stays paused through the camera intro; initGameOnGameCameraComplete removes its
		// own subscription, so it runs once.
		MessageBus.instance.dispatchGamePaused(true);
		
		MessageBus.instance.BallHitGoalPost += ballHitGoalPost;
		MessageBus.instance.BallHitGoalCrossBar += ballHitGoalCrossBar;
		MessageBus.instance.BallCloseToPost += ballCloseToPost;
		MessageBus.instance.BallMissedGoalPost += ballMissedGoalPost;
	}

	private void initGameOnGameCameraComplete(){
		game.gameCamera.onComplete -= initGameOnGameCameraComplete;

		// The how-to overlay appears only while the stored flag is false, and the flag is stored
		// before the overlay is shown.
		if (SettingsStore.retrieveSetting<bool>(SettingsIds.hasShownHowTo))
		{
			startGame();
		}
		else
		{
			SettingsStore.storeSetting(SettingsIds.hasShownHowTo, true);
			
			showHowToPlay(startGame);
		}
		
		string eventName = "World Domination - Started";
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("level", match.matchConfig.worldDomIndex.ToString());
		FlurryAnalytics.logEventWithParameters(eventName, parameters, false);
	}
	
	private void showHowToPlay(System.Action callback)
	{
		howToPlayOverlay = EntityManager.instance.instantiateHowToPlayOverlay();
		howToPlayOverlay.init();
		howToPlayOverlay.onContinueButtonClick += callback;
		
		// gamePaused is unsubscribed before dispatching a pause, so this pause does not open the
		// pause overlay. Each path that resumes play subscribes it again.
		MessageBus.instance.GamePaused -= gamePaused;
		
		MessageBus.instance.dispatchGamePaused(true);
	}
	
	private void resumeGameOnHowToPlayComplete()
	{
		if (howToPlayOverlay != null)
		{
			howToPlayOverlay.onContinueButtonClick = null;
			Destroy(howToPlayOverlay.gameObject);
		}
		
		MessageBus.instance.dispatchGamePaused(false);
		
		MessageBus.instance.GamePaused += gamePaused;
	}
	
	private void startGame()
	{
		if (howToPlayOverlay != null)
		{
			howToPlayOverlay.onContinueButtonClick = null;
			Destroy(howToPlayOverlay.gameObject);
		}
		
		MessageBus.instance.dispatchGamePaused(false);
		
		MessageBus.instance.GamePaused += gamePaused;
		
		// Balls are set up only once play really starts, after any how-to overlay.
		ballManager.init(match.matchConfig.bootsData);
	}
	
	public override void gamePaused (bool isPause)
	{
		// Only a pause opens the overlay. resumeMatch destroys the overlay itself rather than
		// waiting for an unpause event.
		if (isPause)
		{
			worldDomPauseOverlay = EntityManager.instance.instantiateWorldDomPauseOverlay();
			worldDomPauseOverlay.init(game, match.playerNumGoals, match.opponentNumGoals);
			worldDomPauseOverlay.onRestart += restartMatch;
			worldDomPauseOverlay.onResume += resumeMatch;
		}
	}

	public override void endTime ()
	{
		// When balls are still in play, the end is deferred through hasToEnd and ballDestroyed
		// finishes it. The whistle is skipped once the golden ball has been shown.
		if (!ballManager.hasMoreBalls)
		{
			if(!hasShownGoldenBall)
			{
				AudioManager.instance.play(AudioIds.refereeWhistle);
			}
			showEndTime();
		}
		else
		{
			hasToEnd = true;
		}
	}
	
	private void ballDestroyed(Ball b)
	{
		// Elapsed match time across both halves. With worldDomTime 60 and 45 left in the second
		// half, this gives 15 + 60 = 75.
		float passedTime = GameConfig.worldDomTime - match.time;
		if (halfTimeGone)
			passedTime += GameConfig.worldDomTime;
		
		int score = opponentScorer.getScore(passedTime);
		// The scorer is polled only when a ball is destroyed, so opponent goals can change only
		// between shots.
		if (match.opponentNumGoals < score)
		{
			match.opponentNumGoals = score;
			worldDomHUD.score(false, true);
		}
		
		if (hasToEnd && !ballManager.hasMoreBalls)
		{
			if(!hasShownGoldenBall)
			{
				AudioManager.instance.play(AudioIds.refereeWhistle);
			}
			hasToEnd = false;
			showEndTime();
		}
		else if (hasToShowHowToPlay)
		{
			hasToShowHowToPlay = false;
			showHowToPlay(resumeGameOnHowToPlayComplete);
		}
	}
	
	private void showEndTime()
	{
		if (halfTimeGone)
		{
			worldDomHUD.gameObject.SetActive(false);
			
			// A tie leads to the draw overlay only once; after the golden ball, any result goes to
			// endGame.
			if (match.playerNumGoals == match.opponentNumGoals && !hasShownGoldenBall)
			{
				worldDomDrawOverlay = EntityManager.instance.instantiateWorldDomTieOverlay();
				worldDomDrawOverlay.init();
				worldDomDrawOverlay.onContinueButtonCliked += resumeGameOnDrawContinue;
			}
			else
			{
				if(hasShownGoldenBall)
				{
					AudioManager.instance.stopHeartbeat();
				}
				
				endGame();
			}
			
			MessageBus.instance.GamePaused -= gamePaused;
			MessageBus.instance.dispatchGamePaused(true);
		}
		else
		{
			halfTimeGone = true;
			
			worldDomHUD.deactivateApartFromScorecard();
			
			worldDomHalfTimeOverlay = EntityManager.instance.instantiateWorldDomHalfTimeOverlay();
			worldDomHalfTimeOverlay.init(match);
			worldDomHalfTimeOverlay.onContinueButtonCliked += startSecondHalf;
			
			MessageBus.instance.GamePaused -= gamePaused;
			MessageBus.instance.dispatchGamePaused(true);

			// preload interstitial ad
			if (StickUtil.willShowInterstitial())
			{
				bool hasPurchased = SettingsStore.retrieveSetting<bool>(SettingsIds.hasPurchased);
				MoPub.requestInterstitialAd(hasPurchased ? AdUnitIds._paidInterstitialAdUnitId : AdUnitIds._interstitialAdUnitId);
			}
		}
	}
	
	private void startSecondHalf()
	{
		if (worldDomHalfTimeOverlay != null)
		{
			Destroy(worldDomHalfTimeOverlay.gameObject);
		}
		
		worldDomHUD.reactivate();
		
		configureSecondHalfOnContinue();
	}

	private void resumeGameOnDrawContinue()
	{
		if (worldDomDrawOverlay != null)
		{
			Destroy (worldDomDrawOverlay.gameObject);
		}
		
		MessageBus.instance.dispatchGamePaused(false);
		
		MessageBus.instance.GamePaused += gamePaused;
		
		worldDomHUD.gameObject.SetActive(true);
		
		startDraw();
	}

	private void configureSecondHalfOnContinue()
	{
		// Switches the goalkeeper to second-half values and rebuilds the formation. The camera
		// callback removes itself and resumes play with a fresh worldDomTime.
		match.matchConfig.matchData.gkSideSpeed = match.matchConfig.matchData.secondHalfGKSideSpeed;
		match.matchConfig.matchData.gkSpeed = match.matchConfig.matchData.secondHalfGKSpeed;
		match.matchConfig.matchData.gkDiveLength = match.matchConfig.matchData.secondHalfGKDiveLength;
		
		CameraPosition cameraPosition = game.createFormation(match.matchConfig.matchData.secondHalfFormationId, match.matchConfig.matchData.secondHalfCameraId);
		ballManager.transform.position = cameraPosition.cameraPosition;
		ballManager.transform.rotation = Quaternion.Euler(0, cameraPosition.cameraRotation.eulerAngles.y, 0);
		game.gameCamera.startCamera(cameraPosition.cameraPosition, cameraPosition.cameraRotation);
		game.gameCamera.onComplete += startSecondHalfOnGameCameraComplete;
		
		goalKeeper.transform.position = cameraPosition.goalkeeperPosition;
		goalKeeper.setGKPosition(cameraPosition.cameraPosition, cameraPosition.goalkeeperPosition);
	}

	private void startSecondHalfOnGameCameraComplete()
	{
		game.gameCamera.onComplete -= startSecondHalfOnGameCameraComplete;
		
		worldDomHUD.gameObject.SetActive(true);
		
		game.resumeGame(GameConfig.worldDomTime);
		
		MessageBus.instance.dispatchGamePaused(false);
		
		MessageBus.instance.GamePaused += gamePaused;
		
		worldDomHUD.secondHalfStarted();
	}
	
	private void showDominatedOverlay()
	{
		worldDomEndGameOverlay = EntityManager.instance.instantiateWorldDomEndGameOverlay();
		worldDomEndGameOverlay.init(match, stars);
		worldDomEndGameOverlay.onComplete += showPostMatchUpsellOverlay;
	}
	
	private void showPostMatchUpsellOverlay()
	{
		if (worldDomEndGameOverlay != null)
		{
			Destroy(worldDomEndGameOverlay.gameObject);
		}
		
		// determine if we will show the upsell at all
		
		bool shouldShowUpsell = false;
		// The upsell is considered after at least two losses, and the streak resets once it is
		// considered, even if shouldShow then declines.
		if (sLossStreak >= sNumLossesForPostMatchUpsell)
		{
			shouldShowUpsell = true;
			sLossStreak = 0;
		}
		
		// check if we can do a specific boot suggest
		
		BootsData boots1 = null;
		BootsData boots2 = null;
		PostMatchUpsellOverlay.BootSuggestMode bootSuggestMode = PostMatchUpsellOverlay.BootSuggestMode.NONE;
		if (shouldShowUpsell)
		{
			shouldShowUpsell = PostMatchUpsellOverlay.shouldShow(ref boots1, ref boots2, ref bootSuggestMode);
		}
		
		// show the overlay, if appropriate
		
		if (shouldShowUpsell)
		{
			postMatchUpsellOverlay = EntityManager.instance.instantiatePostMatchUpsellOverlay();
			postMatchUpsellOverlay.init(boots1, boots2, bootSuggestMode);
			postMatchUpsellOverlay.onContinueClicked += showPostMatchOverlay;
		}
		else
		{
			showPostMatchOverlay();
		}
	}
	
	private void showPostMatchOverlay()
	{
		if (postMatchUpsellOverlay != null)
		{
			Destroy(postMatchUpsellOverlay.gameObject);
		}
		AudioManager.instance.stopCrowd();
		
		WorldDomPostMatchOverlay worldDomPostMatchOverlay = EntityManager.instance.instantiateWorldDomPostMatchOverlay();
		worldDomPostMatchOverlay.init(match, stars);
		worldDomPostMatchOverlay.onReplayButtonClick += restartMatch;
		worldDomPostMatchOverlay.onContinueButtonClick += onEnd;
	}
	
	private void resumeMatch()
	{
		worldDomPauseOverlay.onResume -= resumeMatch;
		
		Destroy(worldDomPauseOverlay.gameObject);
	}
	
	private void restartMatch()
	{
		// Restarting reloads the "Game" scene, so a new controller runs init again; only the
		// static fields carry over.
		Application.LoadLevel("Game");
	}
	
	private void onEnd()
	{
		bool hasPurchased = SettingsStore.retrieveSetting<bool>(SettingsIds.hasPurchased);
		// When an ad is shown, the return to the main menu waits for its dismissal; otherwise the
		// menu is loaded at once.
		if (StickUtil.shouldShowInterstitial())
		{
			if (MoPub.isInterstitialReady())
			{
				MoPub.onInterstitialDismissedEvent += onInterstitialDismissed;
				MoPub.showInterstitialAd(hasPurchased ? AdUnitIds._paidInterstitialAdUnitId : AdUnitIds._interstitialAdUnitId);
				if (!hasPurchased)
				{
					FlurryAnalytics.logEvent("Show Interstitial", false);
				}
			}
			else
			{
				if (!hasPurchased)
				{
					FlurryAnalytics.logEvent("Interstitial not available", false);
				}
				game.returnToMainMenu();
			}
		}
		else
		{
			game.returnToMainMenu();
		}
	}
	
	private void onInterstitialDismissed()
	{
		MoPub.onInterstitialDismissedEvent -= onInterstitialDismissed;
		game.returnToMainMenu();
	}
	
	private void endGame()
	{
		int difference = match.playerNumGoals - match.opponentNumGoals;
		// A draw counts as lost. Star thresholds: a difference of 5 or more gives 3, 3–4 gives 2,
		// and 1–2 gives 1. For example, 4–1 gives 2 stars.
		bool lost = difference <= 0;
		
		if (difference >= 5)
		{
			stars = 3;
		}
		else if (difference >= 3)
		{
			stars = 2;
		}
		else if (difference >= 1)
		{
			stars = 1;
		}
		
		// These checks read hasDominatedLevel before storeWorldDomScore writes the new result, so
		// they see the progress from before this match.
		if (match.matchConfig.worldDomIndex == MatchesStore.retrieveAllMatches().Length && !ProgressStore.hasDominatedLevel(match.matchConfig.matchId) && stars > 0)
		{
			AchievementManager.instance.updateAchievement(AchievementIds.worldDominator, 100);
		}

		if (match.matchConfig.worldDomIndex == 16 && !ProgressStore.hasDominatedLevel(match.matchConfig.matchId) && stars > 0)
		{
			AchievementManager.instance.updateAchievement(AchievementIds.onARoll, 100);
		}
		
		if(!lost)
		{
			AchievementManager.instance.updateAchievement(AchievementIds.buildingBlocks, 100);
		}

		ProgressStore.checkWorldDomUnlockables();
		
		updateAchievements();
		
		string eventName = "World Domination - Level " + match.matchConfig.worldDomIndex + " finished";
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("rating", stars == 3 ? "three stars" : stars == 2 ? "two stars" : stars == 1 ? "one star" : "zero stars");
		FlurryAnalytics.logEventWithParameters(eventName, parameters, false);
		
		//check if someone dominated a level for the first time
		
		if (stars > 0 && !ProgressStore.hasDominatedLevel(match.matchConfig.matchId))
		{
			//firstTime
			SettingsStore.storeSetting(SettingsIds.justDominatedIndex, match.matchConfig.worldDomIndex);
			
			string firstTimeEventName = "World Domination - Level " + match.matchConfig.worldDomIndex + " dominated";
			
			Dictionary<string, string> firstTimeParameters = new Dictionary<string, string>();
			firstTimeParameters.Add("rating", stars == 3 ? "three stars" : stars == 2 ? "two stars" : "one star");
			FlurryAnalytics.logEventWithParameters(firstTimeEventName, firstTimeParameters, false);
		}
		
		// Store the result before updating the loss streak and opening the end overlays.
		storeWorldDomScore(!lost, stars, difference);
		
		SettingsStore.storeSetting(SettingsIds.numberOfGames, SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) + 1);
		
		// update loss streak for upselling stuff
		if (!lost)
		{
			sLossStreak = 0;
		}
		else
		{
			if (sLastMatchLevel != match.matchConfig.worldDomIndex)
			{
				sLossStreak = 1;
			}
			else
			{
				++sLossStreak;
			}
		}
		sLastMatchLevel = match.matchConfig.worldDomIndex;
		
		showDominatedOverlay();
	}
	
	/// <summary>
	/// The result is always sent. The local record is replaced only if none exists, if this match
	/// has more stars or a better difference, or if the stored record is 0–0.
	/// </summary>
	private void storeWorldDomScore(bool won, int stars, int difference)
	{
		WorldDomScoreData data = new WorldDomScoreData();
		data.playerId = SettingsStore.retrieveSetting<int>(SettingsIds.playerId);
		data.country = SettingsStore.retrieveSetting<string>(SettingsIds.country);
		data.id = match.matchConfig.matchId;
		data.index = match.matchConfig.worldDomIndex;
		data.playerGoals = match.playerNumGoals;
		data.opponentGoals = match.opponentNumGoals;
		data.won = won;
		data.stars = stars;
		
		SettingsStore.storeSetting(SettingsIds.worldDomLastMatchIndex, match.matchConfig.worldDomIndex);
		
		GarteNoLogin login = new GarteNoLogin();
		login.sendWorldDom(data);
		
		WorldDomScoreData previousScore = ProgressStore.retrieveWorldDomById(match.matchConfig.matchId);
		if (previousScore == null || previousScore.stars < stars || difference > ( previousScore.playerGoals - previousScore.opponentGoals ) || (previousScore.playerGoals == 0 && previousScore.opponentGoals == 0))
		{
			ProgressStore.storeWorldDom(data);
		}
	}
	
	public override void ballInGoal(Ball b)
	{
		worldDomHUD.playAnimation();
		worldDomHUD.score(true, false);
		
		// The golden-goal achievement is granted once. The flag is stored as the string "true" or
		// "false".
		if(b.isGolden && SettingsStore.retrieveSetting<string>(SettingsIds.hasScoredGoldWD).Equals("false"))
		{
			AchievementManager.instance.updateAchievement(AchievementIds.goldenGoal, 100);
			SettingsStore.storeSetting(SettingsIds.hasScoredGoldWD,"true");
		}
	}
	
	/// <summary>
	/// Sets hasToEnd so the match ends as soon as the golden ball is gone, and freezes the
	/// opponent's score for the tiebreak.
	/// </summary>
	public void startDraw()
	{
		AudioManager.instance.startHeartbeat();
		hasShownGoldenBall = true;
		hasToEnd = true;
		ballManager.instantiateGoldenBall();
		opponentScorer.stopScoring();
	}
	
	/// <summary>
	/// All four miss messages use the same HUD call with different string keys.
	/// </summary>
	public void ballHitGoalPost(Vector2 screenPosition)
	{
		string text = StringsStore.retrieve("hitThePost");
		worldDomHUD.showMissedTitle(screenPosition, text);
	}
	
	public void ballHitGoalCrossBar(Vector2 screenPosition)
	{
		string text = StringsStore.retrieve("hitTheCrossbar");
		worldDomHUD.showMissedTitle(screenPosition, text);
	}
	
	public void ballCloseToPost(Vector2 screenPosition)
	{
		string text = StringsStore.retrieve("soClose");
		worldDomHUD.showMissedTitle(screenPosition, text);
	}
	
	public void ballMissedGoalPost(Vector2 screenPosition)
	{
		string text = StringsStore.retrieve("missGoal");
		worldDomHUD.showMissedTitle(screenPosition, text);
	}
}
