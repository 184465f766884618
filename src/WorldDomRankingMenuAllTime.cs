/*
 * Drives the all-time fan challenge ranking box. init saves the resting positions of the boxes and
 * the this-week button and hooks the share buttons. retrieveScoreData requests the all-time list;
 * on success the player's goals and the list, with the player's country located, reach the ranking
 * list. Share buttons post localized brag messages, and a Twitter post also starts a countdown to
 * a warning overlay. tweenIn returns the boxes to the positions init saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WorldDomRankingMenuAllTime : WorldDomRankingMenuBox {
	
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
	public TextMesh allTimeTitle;
	
	public Button thisWeekButton;
	public Button facebookButton;
	public Button twitterButton;

	public GameObject loadingIcon;

	public FlagHolder flagHolder;

	private GarteNoLogin garteNoLogin;
	
	/// <summary>
	/// Holds the last goal total received. The share messages use it, so it is 0 until a list
	/// arrives.
	/// </summary>
	private int goals;

	private WarningOkOverlay warningOverlay;
	private CountDownToAction countDown;

	public void init () {
		fanChallengeSocial.init();

		yourGoalsLabel.text = string.Empty;
		yourGoalsTitle.text = StringsStore.retrieve("yourGoals");
		allTimeTitle.text = StringsStore.retrieve("allTime");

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
		garteNoLogin.retrieveAllTimeFanChallengeScoreList(uuid);
		// Whichever handler runs removes both, so each request is handled once.
		garteNoLogin.retrieveFanChallengeScoreListComplete += onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed += onRetrieveFanChallengeScoreListFailed;
	}

	private void onRetrieveFanChallengeScoreListComplete (FanChallengeData fanChallengeData) {
		garteNoLogin.retrieveFanChallengeScoreListComplete -= onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed -= onRetrieveFanChallengeScoreListFailed;

		loadingIcon.SetActive(false);

		// N0 formats with thousands separators and no decimals in the current culture, so 12345
		// shows as 12,345 under en-US.
		yourGoalsLabel.text = fanChallengeData.goals.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
		goals = fanChallengeData.goals;

		int index = 0;
		int length = fanChallengeData.scores.Length;
		string country = SettingsStore.retrieveSetting<string>(SettingsIds.country);
		
		// index becomes the 1-based place of the first score from the stored country, or stays 0
		// if none matches. A match at position 2 gives 3.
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
		// The localized team name is lowered and then title-cased, so ITALY becomes Italy.
		string team = StringsStore.retrieve(SettingsStore.retrieveSetting<string>(SettingsIds.country));
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToLower(team);
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(team);

		string message = StringsStore.retrieve("bragFCfballtime");
		// Goals here use plain ToString, not the N0 format of the label.
		message = message.Replace("#goals", goals.ToString());
		message = message.Replace("#team", team);

		FacebookManager.instance.postMessage (message, null);
	}
	
	private void onTwitterButtonClicked () {
		string team = StringsStore.retrieve(SettingsStore.retrieveSetting<string>(SettingsIds.country));
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToLower(team);
		team = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(team);
		
		string message = StringsStore.retrieve("bragFCtwalltime");
		message = message.Replace("#goals", goals.ToString());
		message = message.Replace("#team", team);

		// For countries MatchesStore reports as world-dom teams, the team's short name is appended
		// as a hashtag.
		if (MatchesStore.isWorldDomTeam(SettingsStore.retrieveSetting<string>(SettingsIds.country))) {
			message = message + " #" + TeamsStore.retrieveTeamById(SettingsStore.retrieveSetting<string>(SettingsIds.country)).shortName;
		}
		
		// The countdown and its warning hook are set up only while countDown is null, which is on
		// the first tap.
		if (countDown == null) {
			countDown = CountDownToAction.createCountdown(2);
			countDown.onComplete += showWarningOnNoTwitter;
		}
		
		TwitterManager.postMessage(message);
	}

	/// <summary>
	/// A pause before the countdown completes detaches the warning, so no overlay appears.
	/// </summary>
	void OnApplicationPause (bool justPaused) {
		if (countDown != null) {
			countDown.onComplete -= showWarningOnNoTwitter;
		}
	}

	private void showWarningOnNoTwitter () {
		// The handler detaches itself first, and the null check stops a second overlay from
		// stacking on one already shown.
		countDown.onComplete -= showWarningOnNoTwitter;
		if (warningOverlay == null) {
			warningOverlay = MenuManager.instance.instantiateWarningOkOverlay();
			warningOverlay.init(StringsStore.retrieve("bragTwitterNotInstalled"));
			warningOverlay.onOkButtonClicked += warningOkButtonClicked;
		}
	}
	
	/// <summary>
	/// Closes the overlay and clears the field, so a later warning can create a new one.
	/// </summary>
	private void warningOkButtonClicked () {
		warningOverlay.onOkButtonClicked -= warningOkButtonClicked;
		Destroy(warningOverlay.gameObject);
		warningOverlay = null;
	}
	
	public void OnDisable () {
		// Disabling the box removes any overlay that is still open.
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
		// Each box is first moved off screen along one axis: the friends box and the button move
		// vertically, the social and time boxes horizontally.
		friendsBox.position = TweenHelper.getTargetPosition(friendsBox.position, TweenHelper.instance.top, TweenHelper.TargetType.JUST_Y);
		socialBox.position = TweenHelper.getTargetPosition(socialBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);
		timeBox.position = TweenHelper.getTargetPosition(timeBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		thisWeekButton.transform.position = TweenHelper.getTargetPosition(thisWeekButton.transform.position, TweenHelper.instance.bottom, TweenHelper.TargetType.JUST_Y);

		GoTweenFlow flow = new GoTweenFlow();
		// Start offsets stagger the slide-in: friends at 0, time at 0.05, social at 0.1 and the
		// button at 0.2.
		flow.insert(0, StickUtil.createPosTween(friendsBox, friendsPos));
		flow.insert(0.1f, StickUtil.createPosTween(socialBox, socialPos));
		flow.insert(0.05f, StickUtil.createPosTween(timeBox, timePos));
		flow.insert(0.2f, StickUtil.createPosTween(thisWeekButton.transform, thisWeekButtonPos));
		flow.play();
		
		// The coroutine waits one frame at a time until the flow completes, then destroys it.
		while (flow.state != GoTweenState.Complete) {
			yield return null;
		}
		
		flow.destroy();
	}

	public override IEnumerator tweenOut () {
		wrankingList.gameObject.SetActive(false);

		GoTweenFlow flow = new GoTweenFlow();
		// Targets come from the current positions, and the saved resting positions stay untouched
		// for the next tweenIn.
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
