/*
 * Builds a scrolling disclaimer page. init splits the disclaimer message at newlines into rows 75
 * units tall under a new clipped Scroll, calls base.init only after the rows exist, then hides the
 * menu. setActive toggles the object cached in init, so init must run first.
 */
using System;
using UnityEngine;

public class GarteNoDisclaimer : Menu {

	public TextMesh title;

	private Scroll scrollPane;
	private GameObject cachedGameObject;

	private float sizey = 75;
	private float listSizeY = 1450;
	private float listTop = 700;

	public override void init () {
		title.text = StringsStore.retrieve("disclaimer");

		string[] linesarray = StringsStore.retrieve("disclaimerMessage").Split('\n');
		Rect scrollPaneSize = new Rect(-Dimensions.screenWidth*0.5f, -(sizey)*linesarray.Length, Dimensions.screenWidth, (sizey)*linesarray.Length);
		// The visible band runs from listTop - listSizeY = -750 up to 700 in the menu's space,
		// 1450 tall.
		Rect clippingArea = new Rect(-Dimensions.screenWidth*0.5f, listTop-listSizeY, Dimensions.screenWidth, listSizeY);
		scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent = transform;
		scrollPane.transform.localPosition = new Vector3(0, listTop, 0);
		scrollPane.init(scrollPane.gameObject, scrollPaneSize, clippingArea);
		for (int n = 0; n < linesarray.Length; n++) {
			DisclaimerListItem listLine = MenuManager.instance.instantiateDisclaimerListItem();
			listLine.init(linesarray[n]);
			listLine.transform.parent = scrollPane.transform;
			// Row 0 centres at -37.5 and row 1 at -112.5.
			listLine.transform.localPosition = new Vector3(0, -(n + (0.5f))*sizey, -0.5f);
		}

		base.init();

		cachedGameObject = gameObject;
		cachedGameObject.SetActive(false);
	}

	public override void setActive (bool isActive) {
		cachedGameObject.SetActive(isActive);
	}

	public Action onBackButtonClick {
		get {
			return backButton.click;
		}
		set {
			backButton.click = value;
		}
	}
}
