using UnityEngine;
using System;

/// <summary>
/// A tappable object: a tap plays the button sound, then calls click.
/// </summary>
public class Button : MonoBehaviour {

	public TextMesh label;

	public Action click;

	public void setText (string text) {
		label.text = text;
	}

	void OnMouseUpAsButton () {
		AudioManager.instance.play(AudioIds.buttonPress);
		if (click != null) {
			click();
		}
	}
}
