/*
 * Drives the last-week fan challenge ranking box. init saves the resting positions of the boxes
 * and the this-week button and hooks the share buttons. retrieveScoreData requests last week's
 * list; on success the player's goals and the list, with the player's country located, reach the
 * ranking list. Share buttons post localized brag messages, and a Twitter post also arms a
 * countdown to a warning overlay. The tweens slide the boxes in from and out to the screen edges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WorldDomRankingMenuLastWeek : WorldDomRankingMenuBox {
	
	public Transform friendsBox;
	public Transform socialBox;
	public Transform timeBox;
	private Vector3 friendsPos;
	private Vector3 socialPos;
	private Vector3 timePos;
	private Vector3 thisWeekButtonPos;

	public FanChallengeSocial fanChallengeSocial;

	public WorldDomRankingList wrankingList;

	public TextMesh yourGoalsTitle;
	public TextMesh yourGoalsLabel;
	public TextMesh lastWeekTitle;
	
	public Button thisWeekButton;
	public Button facebookButton;
	public Button twitterButton;

	public GameObject loadingIcon;

	public FlagHolder flagHolder;

	private GarteNoLogin garteNoLogin;
	
	/// <summary>
	/// Holds the goal total from the last list received. Both share messages insert it, so it is 0
	/// until a list arrives.
	/// </summary>
	private int goals;

	private WarningOkOverlay warningOverlay;
	private CountDownToAction countDown;
	
	public void init () {
		fanChallengeSocial.init();
		
		yourGoalsLabel.text = string.Empty;
		yourGoalsTitle.text = StringsStore.retrieve("yourGoals");
		lastWeekTitle.text = StringsStore.retrieve("lastWeek");
		
		thisWeekButton.setText(StringsStore.retrieve("thisWeek"));
		
		friendsPos = friendsBox.position;
		socialPos = socialBox.position;
		timePos = timeBox.position;
		thisWeekButtonPos = thisWeekButton.transform.position;
		
		facebookButton.click += onFacebookButtonClicked;
		twitterButton.click += onTwitterButtonClicked;
	}

	public void retrieveScoreData () {
		int uuid = SettingsStore.retrieveSetting<int>(SettingsIds.playerId);

		garteNoLogin = new GarteNoLogin();
		garteNoLogin.retrieveLastWeekFanChallengeScoreList(uuid);
		// Whichever of the two handlers runs detaches both, so a request is answered once.
		garteNoLogin.retrieveFanChallengeScoreListComplete += onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed += onRetrieveFanChallengeScoreListFailed;
	}

	private void onRetrieveFanChallengeScoreListComplete (FanChallengeData fanChallengeData) {
		garteNoLogin.retrieveFanChallengeScoreListComplete -= onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed -= onRetrieveFanChallengeScoreListFailed;
		
		loadingIcon.SetActive(false);
		
		// N0 formats the total with the current culture's group separators and no decimals, so
		// 1000 shows as 1,000 under en-US.
		yourGoalsLabel.text = fanChallengeData.goals.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
		goals = fanChallengeData.goals;
		
		int index = 0;
		int length = fanChallengeData.scores.Length;
		string country = SettingsStore.retrieveSetting<string>(SettingsIds.country);
		
		// index becomes the 1-based place of the first score from the stored country, or stays 0
		// when none matches. A match at position 0 gives 1, which marks the top row.
		for (int n = 0; n < length; n++) {
			if (fanChallengeData.scores[n].country.Equals(country)) {
				index = n + 1;
				break;
			}
		}
		
		wrankingList.init(fanChallengeData.scores, index, flagHolder);
	}
	
	private void onRetrieveFanChallengeScoreListFailed () {
		garteNoLogin.retrieveFanChallengeScoreListComplete -= onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed -= onRetrieveFanChallengeScoreListFailed;
	}

	private void onFacebookButtonClicked () {
		// The team name is fetched by country id, lowered, then title-cased, so ITALY becomes
		// Italy.
		string team = StringsStore.retrieve(SettingsStore.retrieveSetting<string>(SettingsIds.country));
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToLower(team);
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(team);

		string message = StringsStore.retrieve("bragFCfblastweek");
		// The message uses plain goals.ToString(), without the separators shown on the label.
		message = message.Replace("#goals", goals.ToString());
		message = message.Replace("#team", team);
		
		FacebookManager.instance.postMessage (message, null);
	}
	
	private void onTwitterButtonClicked () {
		string team = StringsStore.retrieve(SettingsStore.retrieveSetting<string>(SettingsIds.country));
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToLower(team);
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(team);

		string message = StringsStore.retrieve("bragFCtwlastweek");
		message = message.Replace("#goals", goals.ToString());
		message = message.Replace("#team", team);

		// For countries MatchesStore reports as world-dom teams, a hashtag of the team's short
		// name is appended.
		if (MatchesStore.isWorldDomTeam(SettingsStore.retrieveSetting<string>(SettingsIds.country))) {
			message = message + " #" + TeamsStore.retrieveTeamById(SettingsStore.retrieveSetting<string>(SettingsIds.country)).shortName;
		}
		
		// Only the first tap creates the countdown and attaches the warning, because countDown is
		// kept afterwards.
		if (countDown == null) {
			countDown = CountDownToAction.createCountdown(2);
			countDown.onComplete += showWarningOnNoTwitter;
		}

		TwitterManager.postMessage(message);
	}

	/// <summary>
	/// Pausing the app before the countdown completes detaches the warning, so the overlay is not
	/// shown.
	/// </summary>
	void OnApplicationPause (bool justPaused) {
		if (countDown != null) {
			countDown.onComplete -= showWarningOnNoTwitter;
		}
	}
	
	private void showWarningOnNoTwitter () {
		// The handler detaches itself, and an overlay is created only if none is already open.
		countDown.onComplete -= showWarningOnNoTwitter;
		if (warningOverlay == null) {
			warningOverlay = MenuManager.instance.instantiateWarningOkOverlay();
			warningOverlay.init(StringsStore.retrieve("bragTwitterNotInstalled"));
			warningOverlay.onOkButtonClicked += warningOkButtonClicked;
		}
	}
	
	/// <summary>
	/// Unhooks, destroys and clears the overlay, so a later warning can make a fresh one.
	/// </summary>
	private void warningOkButtonClicked () {
		warningOverlay.onOkButtonClicked -= warningOkButtonClicked;
		Destroy(warningOverlay.gameObject);
		warningOverlay = null;
	}
	
	public void OnDisable () {
		// Any overlay still open is destroyed when this box is disabled.
		if (warningOverlay != null) {
			Destroy(warningOverlay.gameObject);
			warningOverlay = null;
		}
	}

	public Action onThisWeekButtonClick {
		get {
			return thisWeekButton.click;
		}
		set {
			thisWeekButton.click = value;
		}
	}
	
	public override IEnumerator tweenIn () {
		// Before sliding in, the friends box and the button jump off the top and bottom edges,
		// while the social and time boxes jump off the left and right.
		friendsBox.position = TweenHelper.getTargetPosition(friendsBox.position, TweenHelper.instance.top, TweenHelper.TargetType.JUST_Y);
		socialBox.position = TweenHelper.getTargetPosition(socialBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);
		timeBox.position = TweenHelper.getTargetPosition(timeBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		thisWeekButton.transform.position = TweenHelper.getTargetPosition(thisWeekButton.transform.position, TweenHelper.instance.bottom, TweenHelper.TargetType.JUST_Y);
		
		GoTweenFlow flow = new GoTweenFlow();
		// Each box tweens back to the position saved in init, starting at 0, 0.1, 0.05 and 0.2
		// respectively.
		flow.insert(0, StickUtil.createPosTween(friendsBox, friendsPos));
		flow.insert(0.1f, StickUtil.createPosTween(socialBox, socialPos));
		flow.insert(0.05f, StickUtil.createPosTween(timeBox, timePos));
		flow.insert(0.2f, StickUtil.createPosTween(thisWeekButton.transform, thisWeekButtonPos));
		flow.play();
		
		while (flow.state != GoTweenState.Complete) {
			yield return null;
		}
		
		flow.destroy();
	}
	
	public override IEnumerator tweenOut () {
		// The ranking list is hidden at once, before the boxes start moving.
		wrankingList.gameObject.SetActive(false);

		GoTweenFlow flow = new GoTweenFlow();
		// Off-screen targets are computed from the current positions, starting at 0.05, 0.1, 0.2
		// and 0.25, and the saved positions stay intact for tweenIn.
		flow.insert(0.05f, StickUtil.createPosTween(socialBox, TweenHelper.getTargetPosition(socialBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		flow.insert(0.1f, StickUtil.createPosTween(timeBox, TweenHelper.getTargetPosition(timeBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		flow.insert(0.2f, StickUtil.createPosTween(thisWeekButton.transform, TweenHelper.getTargetPosition(thisWeekButton.transform.position, TweenHelper.instance.bottom, TweenHelper.TargetType.JUST_Y)));
		flow.insert(0.25f, StickUtil.createPosTween(friendsBox, TweenHelper.getTargetPosition(friendsBox.position, TweenHelper.instance.top, TweenHelper.TargetType.JUST_Y)));
		flow.play();
		
		while (flow.state != GoTweenState.Complete) {
			yield return null;
		}
		
		flow.destroy();
	}
}
