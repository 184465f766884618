using System;
using UnityEngine;

/// <summary>
/// A message with an OK button; the owner closes it when onOkButtonClicked is raised.
/// </summary>
public class WarningOkOverlay : MonoBehaviour {

	public TextMesh message;
	public Button okButton;

	public event Action onOkButtonClicked;

	public void init (string text) {
		message.text = text;
		okButton.setText(StringsStore.retrieve("ok"));
		okButton.click += onOkClicked;
	}

	private void onOkClicked () {
		if (onOkButtonClicked != null) {
			onOkButtonClicked();
		}
	}
}
