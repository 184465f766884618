using UnityEngine;
using System.Collections;

/// <summary>
/// The screen before a fan challenge match: the player's card from the settings the fan challenge
/// screen stored, the rank wheel filling segment by segment and the avatar in the opponent's kit.
/// The match itself is beyond this fragment, so the screen has no play action.
/// </summary>
public class FanChallengePreMatchMenu : Menu {

	private const float RANK_SEGMENT_PAUSE = 0.2f;

	public FanChallengePreMatchPlayer player;

	/// <summary>
	/// The card is filled each time the screen shows, as the stored details may have changed. A
	/// player without a stored name gets none, as on the fan challenge screen; no setting holds the
	/// avatar's name, so the avatar is AvatarManager's first type.
	/// </summary>
	public override IEnumerator tweenIn () {
		player.initWithoutFillingRankWheel(SettingsStore.retrieveSetting<string>(SettingsIds.playerFullName) ?? string.Empty, SettingsStore.retrieveSetting<float>(SettingsIds.fcPlayerLevel), AvatarManager.instance.shirtNames[0], SettingsStore.retrieveSetting<string>(SettingsIds.fcName), StickUtil.hexToColor(SettingsStore.retrieveSetting<string>(SettingsIds.fcPrimaryColour)));
		player.fillRankWheel(RANK_SEGMENT_PAUSE);
		player.showAvatarForTeam(SettingsStore.retrieveOpponentTeam());
		yield break;
	}
}
