using UnityEngine;

/// <summary>
/// Last screen of a match: the level, the score and the stars; replay or continue to the menus.
/// </summary>
public class WorldDomPostMatchOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh scoreText;
	public TextMesh starsText;
	public Button replayButton;
	public Button continueButton;

	public System.Action onReplayButtonClick;
	public System.Action onContinueButtonClick;

	public void init(Match match, int stars)
	{
		titleText.text = StringsStore.retrieve("level") + " " + match.matchConfig.worldDomIndex;
		scoreText.text = match.playerNumGoals + " - " + match.opponentNumGoals;
		starsText.text = stars + " / 3 " + StringsStore.retrieve("stars");
		replayButton.setText(StringsStore.retrieve("replay"));
		continueButton.setText(StringsStore.retrieve("continue"));
		replayButton.click += () => {
			if (onReplayButtonClick != null)
				onReplayButtonClick();
		};
		continueButton.click += () => {
			if (onContinueButtonClick != null)
				onContinueButtonClick();
		};
	}
}
