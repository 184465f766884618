using UnityEngine;

/// <summary>
/// How to shoot, shown before the first match and on request from the pause overlay.
/// </summary>
public class HowToPlayOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh bodyText;
	public Button continueButton;

	public System.Action onContinueButtonClick;

	public void init()
	{
		titleText.text = StringsStore.retrieve("howTo");
		bodyText.text = StringsStore.retrieve("howtoCopy1") + "\n" + StringsStore.retrieve("howtoCopy2");
		continueButton.setText(StringsStore.retrieve("continue"));
		continueButton.click += () => {
			if (onContinueButtonClick != null)
				onContinueButtonClick();
		};
	}
}
