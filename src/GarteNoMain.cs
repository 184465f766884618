/*
 * Main settings menu. init labels seven buttons from localized strings and shows the app version
 * and build number. Each public Action property reads or replaces the click handler of one button.
 * Unlike the credits, disclaimer and how-to menus, init leaves this object active. setActive
 * toggles the object cached in init, so init must run first.
 */
using UnityEngine;
using System;

public class GarteNoMain : Menu {
	
	/// <summary>
	/// These fields are declared with new, so any inherited member of the same name is hidden, not
	/// overridden.
	/// </summary>
	public new Button aboutUsButton;
	public new Button disclaimerButton;
	public new Button helpButton;
	public new Button moreGamesButton;
	public new Button howToButton;
	public new Button changeCountryButton;
	public new Button changeFanTeamButton;
	public TextMesh versionText;

	private GameObject cachedGameObject;

	public override void init () {
		base.init();
		
		aboutUsButton.setText(StringsStore.retrieve("credits"));
		disclaimerButton.setText(StringsStore.retrieve("disclaimer"));
		helpButton.setText(StringsStore.retrieve("support"));
		moreGamesButton.setText(StringsStore.retrieve("moreGames"));
		howToButton.setText(StringsStore.retrieve("howTo"));
		changeCountryButton.setText(StringsStore.retrieve("changeCountry"));
		changeFanTeamButton.setText(StringsStore.retrieve("changeFanTeam"));

		// The text is "v" plus AppConfig.version, then " b" plus the build number.
		versionText.text = "v" + AppConfig.version + " b" + AppConfig.buildNumber;

		cachedGameObject = gameObject;
	}

	public override void setActive (bool isActive) {
		cachedGameObject.SetActive(isActive);
	}

	public Action onAboutUsButtonClick {
		get {
			return aboutUsButton.click;
		}
		set {
			// Assigning here replaces whatever handler the button held; += on the property
			// combines handlers instead.
			aboutUsButton.click = value;
		}
	}
	
	public Action onDisclaimerButtonClick {
		get {
			return disclaimerButton.click;
		}
		set {
			disclaimerButton.click = value;
		}
	}
	
	public Action onHelpButtonClick {
		get {
			return helpButton.click;
		}
		set {
			helpButton.click = value;
		}
	}
	
	public Action onMoreGamesButtonClick {
		get {
			return moreGamesButton.click;
		}
		set {
			moreGamesButton.click = value;
		}
	}
	
	public Action onHowToButtonClick {
		get {
			return howToButton.click;
		}
		set {
			howToButton.click = value;
		}
	}
	
	public Action onChangeCountryButtonClick {
		get {
			return changeCountryButton.click;
		}
		set {
			changeCountryButton.click = value;
		}
	}
	
	public Action onChangeFanTeamButtonClick {
		get {
			return changeFanTeamButton.click;
		}
		set {
			changeFanTeamButton.click = value;
		}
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
