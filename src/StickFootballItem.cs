/*
 * Sets the button label only when a non-empty string is passed.
 */
using UnityEngine;

public class StickFootballItem : Button {

	public void init (string labelString = "") {
		
		if (labelString != string.Empty) {
			label.text = labelString;
		}
	}
}
