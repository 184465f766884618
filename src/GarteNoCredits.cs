/*
 * Builds a scrolling credits page. init sets the title, splits the credits copy at newlines into
 * one row per line, and parents each row under a new Scroll clipped to a fixed band. It then hides
 * the menu until setActive shows it. setActive toggles the object cached in init, so init must run
 * first.
 */
using System;
using UnityEngine;

public class GarteNoCredits : Menu {

	public TextMesh title;

	private Scroll scrollPane;
	private GameObject cachedGameObject;

	private float sizey = 125;
	private float listSizeY = 1450;
	private float listTop = 700;

	public override void init () {
		base.init();
		
		title.text = StringsStore.retrieve("credits");
		
		string[] linesarray = StringsStore.retrieve("creditsCopy").Split('\n');
		
		// The content spans sizey per line below the scroll's origin. For example, 10 lines give a
		// rect 1250 tall, running from y -1250 to 0.
		Rect scrollPaneSize = new Rect(-Dimensions.screenWidth*0.5f, -(sizey)*linesarray.Length, Dimensions.screenWidth, (sizey)*linesarray.Length);
		Rect clippingArea = new Rect(-Dimensions.screenWidth*0.5f, listTop-listSizeY, Dimensions.screenWidth, listSizeY);
		scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent = transform;
		scrollPane.transform.localPosition = new Vector3(0, listTop, 0);
		scrollPane.init(scrollPane.gameObject, scrollPaneSize, clippingArea);
		
		for (int n = 0; n < linesarray.Length; n++) {
			CreditsListItem listLine = MenuManager.instance.instantiateCreditsListItem();
			listLine.init(linesarray[n]);
			listLine.transform.parent = scrollPane.transform;
			// Each row is centred in its slot: row 0 sits at -62.5 and row 1 at -187.5.
			listLine.transform.localPosition = new Vector3(0, -(n + (0.5f))*sizey, -0.5f);
		}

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
