using UnityEngine;

/// <summary>
/// Half time: the score so far; continue starts the second half.
/// </summary>
public class WorldDomHalfTimeOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh scoreText;
	public Button continueButton;

	public System.Action onContinueButtonCliked;

	public void init(Match match)
	{
		titleText.text = StringsStore.retrieve("halfTime");
		scoreText.text = match.playerNumGoals + " - " + match.opponentNumGoals;
		continueButton.setText(StringsStore.retrieve("continue"));
		continueButton.click += () => {
			if (onContinueButtonCliked != null)
				onContinueButtonCliked();
		};
	}
}
