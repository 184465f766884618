/*
 * Detail panel for a merchandise item. init looks up the title, the unlock text and, when
 * unlocked, the description by appending a suffix to the item reference. It colours the unlock
 * section and enables or greys out the share buttons. It replaces any earlier display copy with a
 * fresh clone, placed and scaled for the locked or unlocked layout. Share clicks build a brag
 * message from the team and item names. The Twitter path also starts a two-second countdown that
 * shows a warning overlay on completion unless a pause has unhooked it.
 */
using UnityEngine;
using System;
using System.Globalization;


public class MerchandiseItemInfoPanel : MonoBehaviour {

	/// <summary>
	/// Appended to itemReference to form string keys, e.g. the reference plus Title gives the
	/// heading key.
	/// </summary>
	const string TITLE_APPEND = "Title";
	const string UNLOCK_APPEND = "Unlock";
	const string DESCRIPTION_APPEND = "Body";

	public CCText title;
	public CCText description;

	public Button closeButton;
	public Transform itemSection;

	public TextMesh unlockedSectionTitle;
	public CCText unlockedSectionText;

	public Button facebookButton;
	public Button twitterButton;
	public GameObject disabledFacebookButton;
	public GameObject disabledTwitterButton;

	CountDownToAction countDown;
	WarningOkOverlay warningOverlay;

	private static readonly Color unlockTextUnlockedColour = new Color(100f/255, 100f/255, 100f/255);
	private static readonly Color unlockTextLockedColour = new Color(200f/255, 200f/255, 200f/255);

	private static readonly Color unlockTitleUnlockedColour = new Color(100f/255, 100f/255, 100f/255);
	private static readonly Color unlockTitleLockedColour = new Color(148f/255, 213f/255, 50f/255);

	/// <summary>
	/// Unlocked items sit left of centre at -260, next to their description, while locked items,
	/// which show none, are centred.
	/// </summary>
	private static readonly Vector3 unlockedSpritePosition = new Vector3(-260f, 448f, -10f);
	private static readonly Vector3 lockedSpritePosition = new Vector3(-0f, 440f, -10f);

	/// <summary>
	/// Fit box for sprite scaling: unlocked items get half the width of locked ones (465 against
	/// 930), and both get the same height.
	/// </summary>
	private static readonly int unlockedMaxWidth = 465;
	private static readonly int lockedMaxWidth = 930;

	private static readonly int unlockedMaxHeight = 695;
	private static readonly int lockedMaxHeight = 695;

	private MerchandiseItem itemDisplay = null;

	bool unlocked = false;

	void enableSocialButtons(){
		enableSocialButtonsHelper(true);
	}

	void disableSocialButtons(){
		enableSocialButtonsHelper(false);
	}

	/// <summary>
	/// Swaps the live buttons for greyed placeholders, and adds or removes one click handler per
	/// button on each call.
	/// </summary>
	void enableSocialButtonsHelper(bool enabled){
		facebookButton.gameObject.SetActive(enabled);
		twitterButton.gameObject.SetActive(enabled);

		disabledFacebookButton.SetActive(!enabled);
		disabledTwitterButton.SetActive(!enabled);

		if(enabled){
			facebookButton.click += onFacebookButtonClicked;
			twitterButton.click += onTwitterButtonClicked;
		}else{
			facebookButton.click -= onFacebookButtonClicked;
			twitterButton.click -= onTwitterButtonClicked;
		}
	}

	/// <summary>
	/// Picks the uniform scale that fits the texture inside the box on its tighter axis, e.g. a
	/// 930x500 texture while unlocked gives min(0.5, 1.39) = 0.5.
	/// </summary>
	float getItemSpriteScaling(Sprite sprite){

		float scaling = 1f;
		int width = sprite.texture.width;
		int height = sprite.texture.height;

		if(unlocked)
		{
			scaling = Math.Min((float)unlockedMaxWidth/width , (float)unlockedMaxHeight/height);
		}else{
			scaling = Math.Min((float)lockedMaxWidth/width , (float)lockedMaxHeight/height);
		}

		return scaling;
	}

	public void init(MerchandiseItem item){

		unlocked = item.unlocked;

		title.Text = StringsStore.retrieve(item.itemReference + TITLE_APPEND).ToUpper();
		unlockedSectionText.Text = StringsStore.retrieve(item.itemReference + UNLOCK_APPEND);

		if(unlocked){
			description.Text = StringsStore.retrieve(item.itemReference + DESCRIPTION_APPEND);

			unlockedSectionTitle.text = StringsStore.retrieve("merchUnlocked") + ":";
			unlockedSectionTitle.color = unlockTitleUnlockedColour;
			unlockedSectionText.Color = unlockTextUnlockedColour;

			enableSocialButtons();
		}else{
			description.Text = string.Empty;

			unlockedSectionTitle.text = StringsStore.retrieve("merchToUnlock") + ":";
			unlockedSectionTitle.color = unlockTitleLockedColour;
			unlockedSectionText.Color = unlockTextLockedColour;

			disableSocialButtons();
		}

		// The previous copy is hidden and destroyed first, so the panel holds at most one.
		if(itemDisplay != null){
			itemDisplay.gameObject.SetActive(false);
			GameObject.Destroy(itemDisplay.gameObject);
		}

		if(item != null){
			// The clone becomes display-only from the original and is parented under itemSection.
			itemDisplay = GameObject.Instantiate(item) as MerchandiseItem;
			itemDisplay.makeDisplayOnlyCopy(item);

			itemDisplay.transform.parent = itemSection;
			itemDisplay.transform.localPosition = unlocked ? unlockedSpritePosition : lockedSpritePosition;

			float scaling = item.scaling;
			// -1 means fit to the reference sprite; any other value is used as is.
			if(scaling == -1)
			{
				Sprite itemSprite = item.getScalingReferenceSprite();

				scaling = getItemSpriteScaling(itemSprite);
			}

			itemDisplay.transform.localScale = new Vector3(scaling, scaling, 1f);
		}

		// Removed first, so every init leaves one listener on the close button.
		closeButton.click -= closeButtonClick;
		closeButton.click += closeButtonClick;
	}

	private void closeButtonClick(){
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The display copy is a separate object, so it is destroyed along with the panel.
	/// </summary>
	public void OnDestroy() {
		if(itemDisplay != null) {
			GameObject.Destroy(itemDisplay.gameObject);
			itemDisplay = null;
		}
	}

	/// <summary>
	/// Detaches the share handlers but leaves button visibility as it is.
	/// </summary>
	public void Disable() {
		facebookButton.click -= onFacebookButtonClicked;
		twitterButton.click -= onTwitterButtonClicked;
	}

	public void onFacebookButtonClicked(){

		if(itemDisplay != null) {

			string message = StringsStore.retrieve("bragFCmerchfb");

			string fcName = SettingsStore.retrieveSetting<string>(SettingsIds.fcName);
			// Names are title-cased with the current culture before they replace the [TEAM NAME]
			// and [ITEM NAME] placeholders.
			fcName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fcName);

			string merchName = StringsStore.retrieve(itemDisplay.itemReference + TITLE_APPEND);
			merchName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(merchName);

			message = message.Replace("[TEAM NAME]", fcName);
			message = message.Replace("[ITEM NAME]", merchName);

			FacebookManager.instance.postMessage(message);
		}
	}
	public void onTwitterButtonClicked(){
		if(itemDisplay != null) {

			string message = StringsStore.retrieve("bragFCmerchtw");

			string fcName = SettingsStore.retrieveSetting<string>(SettingsIds.fcName);
			fcName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fcName);

			string merchName = StringsStore.retrieve(itemDisplay.itemReference + TITLE_APPEND);
			merchName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(merchName);

			message = message.Replace("[TEAM NAME]", fcName);
			message = message.Replace("[ITEM NAME]", merchName);

			// Created once per panel; two seconds later its completion shows the no-Twitter
			// warning unless OnApplicationPause has removed the handler.
			if(countDown == null){
				countDown = CountDownToAction.createCountdown(2f);
				countDown.onComplete += showWarningOnNoTwitter;
			}

			TwitterManager.postMessage(message);
		}
	}

	/// <summary>
	/// Any pause change, pausing or resuming, unhooks the warning handler.
	/// </summary>
	void OnApplicationPause(bool justPaused) {

		if(countDown != null) {
			countDown.onComplete -= showWarningOnNoTwitter;
		}
	}

	/// <summary>
	/// Unhooks itself so it fires once per subscription, and opens an overlay only when none is
	/// showing.
	/// </summary>
	private void showWarningOnNoTwitter(){

		if(countDown != null) {
			countDown.onComplete -= showWarningOnNoTwitter;
		}

		if(warningOverlay == null){
			warningOverlay = MenuManager.instance.instantiateWarningOkOverlay();
			warningOverlay.init(StringsStore.retrieve("bragTwitterNotInstalled"));
			warningOverlay.onOkButtonClicked += warningOkButtonClicked;
		}
	}

	/// <summary>
	/// Closing unhooks and destroys the overlay and clears the field, so a later warning can create
	/// a new one.
	/// </summary>
	private void warningOkButtonClicked(){

		warningOverlay.onOkButtonClicked -= warningOkButtonClicked;
		GameObject.Destroy(warningOverlay.gameObject);
		warningOverlay = null;
	}

	/// <summary>
	/// Hiding the panel also destroys any open warning overlay.
	/// </summary>
	public void OnDisable(){
		if(warningOverlay != null){
			GameObject.Destroy(warningOverlay.gameObject);
			warningOverlay = null;
		}
	}
}
