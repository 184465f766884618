using UnityEngine;

/// <summary>
/// Shown when the second half ends level; continue plays the golden ball.
/// </summary>
public class WorldDomDrawOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh bodyText;
	public Button continueButton;

	public System.Action onContinueButtonCliked;

	public void init()
	{
		titleText.text = StringsStore.retrieve("draw");
		bodyText.text = StringsStore.retrieve("goldenBallBody");
		continueButton.setText(StringsStore.retrieve("continue"));
		continueButton.click += () => {
			if (onContinueButtonCliked != null)
				onContinueButtonCliked();
		};
	}
}
