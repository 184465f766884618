/*
 * Pages through three how-to panels. init fills their text, shows only the first panel, hides the
 * menu and hooks the next and back buttons. Next hides the current page and shows the following
 * one, wrapping back to the first. Back forwards to the public onBackButtonClick field when it is
 * set.
 */
using System;
using UnityEngine;

public class GarteNoHowTo : Menu {

	public new Action onBackButtonClick;

	public TextMesh[] text;

	public GameObject[] pages;

	public Button nextButton;

	private int index;

	private GameObject cachedGameObject;

	public override void init () {
		base.init();
		
		nextButton.setText(StringsStore.retrieve("next"));

		cachedGameObject = gameObject;
		cachedGameObject.SetActive(false);
		
		index = 0;

		text[0].text = StringsStore.retrieve("howtoCopy1");
		text[1].text = StringsStore.retrieve("howtoCopy2");
		text[2].text = StringsStore.retrieve("howtoCopy3");
		
		pages[0].SetActive(true);
		pages[1].SetActive(false);
		pages[2].SetActive(false);

		nextButton.click += onNextButtonClicked;
		backButton.click += onBackButtonClicked;
	}

	public override void setActive (bool isActive) {
		cachedGameObject.SetActive(isActive);
	}
	
	private void onNextButtonClicked () {
		pages[index].SetActive(false);
		index++;
		// With three pages, index 2 advances to 3 and wraps to 0.
		if (index >= pages.Length) {
			index = 0;
		}
		pages[index].SetActive(true);
	}

	private void onBackButtonClicked () {
		if (onBackButtonClick != null) {
			onBackButtonClick();
		}
	}
}
