using UnityEngine;

/// <summary>
/// The sharing box of the rankings panels: its title above the Facebook and Twitter buttons.
/// </summary>
public class FanChallengeSocial : MonoBehaviour {

	public TextMesh title;

	public void init () {
		title.text = StringsStore.retrieve("shareTitle");
	}
}
