/*
 * Shows a compact four-row fan challenge ranking on a main-menu tile. init requests this week's
 * scores for the stored player id, shows a loading icon and hides all rows. The completion handler
 * hides the icon, picks a four-row window around the player's country and fills the rows. Failure
 * only detaches both handlers, leaving the icon shown and the rows hidden.
 */
using UnityEngine;
using System;

public class MainMenuFanChallengeTile : Button {

	public FlagHolder flagHolder;
	public FanChallengeTileItem[] items;
	private GarteNoLogin garteNoLogin;
	public GameObject loadingIcon;
	public TextMesh titleText;

	public void init () {
		int uuid = SettingsStore.retrieveSetting<int>(SettingsIds.playerId);

		titleText.text = StringsStore.retrieve("worldRankingsShort");

		garteNoLogin = new GarteNoLogin();
		garteNoLogin.retrieveThisWeekFanChallengeScoreList(uuid);
		garteNoLogin.retrieveFanChallengeScoreListComplete += onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed += onRetrieveFanchallengeScoreListFailed;

		loadingIcon.SetActive(true);
		items[0].gameObject.SetActive(false);
		items[1].gameObject.SetActive(false);
		items[2].gameObject.SetActive(false);
		items[3].gameObject.SetActive(false);
	}

	private void onRetrieveFanChallengeScoreListComplete (FanChallengeData fanChallengeData) {
		// Both handlers come off on either outcome, so each request is handled once.
		garteNoLogin.retrieveFanChallengeScoreListComplete -= onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed -= onRetrieveFanchallengeScoreListFailed;

		loadingIcon.SetActive(false);

		int length = fanChallengeData.scores.Length;
		// Only as many rows show as the list has scores.
		items[0].gameObject.SetActive(length > 0);
		items[1].gameObject.SetActive(length > 1);
		items[2].gameObject.SetActive(length > 2);
		items[3].gameObject.SetActive(length > 3);

		int bestStartIndex = 0;
		// If no score matches the stored country, both indices stay 0, so the first row is marked
		// as the player's.
		int playerIndex = 0;
		string country = SettingsStore.retrieveSetting<string>(SettingsIds.country);
		for (int n = 0; n < length; n++) {
			if (fanChallengeData.scores[n].country.Equals(country)) {
				// The window starts two above the match. A country at index 3 of 10 gives start 1,
				// so rows show scores 1 to 4 and the second row is marked.
				bestStartIndex = n - 2;
				playerIndex = n;
				if (bestStartIndex < 0) {
					bestStartIndex = 0;
				}
				// Clamp so four rows fit: with 10 scores and the country at index 9, the start is
				// 6. With fewer than four scores the list starts at 0.
				if (bestStartIndex + 4 >= length) {
					bestStartIndex = Math.Max(length - 4, 0);
				}
				break;
			}
		}

		if (length > 0) {
			// A row is marked when its score index equals the matched one.
			items[0].init(fanChallengeData.scores[bestStartIndex], bestStartIndex == playerIndex, flagHolder);
		}
		if (length > 1) {
			items[1].init(fanChallengeData.scores[bestStartIndex+1], bestStartIndex+1 == playerIndex, flagHolder);
		}
		if (length > 2) {
			items[2].init(fanChallengeData.scores[bestStartIndex+2], bestStartIndex+2 == playerIndex, flagHolder);
		}
		if (length > 3) {
			items[3].init(fanChallengeData.scores[bestStartIndex+3], bestStartIndex+3 == playerIndex, flagHolder);
		}
	}

	private void onRetrieveFanchallengeScoreListFailed () {
		garteNoLogin.retrieveFanChallengeScoreListComplete -= onRetrieveFanChallengeScoreListComplete;
		garteNoLogin.retrieveFanChallengeScoreListFailed -= onRetrieveFanchallengeScoreListFailed;
	}
}
