/*
 * A shop row for one pair of boots. init stores the data, loads the sprite from Resources under
 * Boots and calls updateBootData, which recomputes ownership, shows Buy or Use text and wires the
 * button. A click unhooks itself, then raises onUseButtonClick with the boot id when owned,
 * otherwise onBuyButtonClick with the purchase id.
 */
using UnityEngine;

public class BootListItem : MonoBehaviour {
	
	public System.Action<string> onBuyButtonClick;
	public System.Action<string> onUseButtonClick;

	public TextMesh price;
	public Button button;
	public SpriteRenderer sprite;

	protected BootsData data;
	bool disabledForOffline = false;

	public virtual void init(BootsData bootsData) {
		data = bootsData;
		sprite.sprite = Resources.Load("Boots/" + bootsData.sprite, typeof(Sprite)) as Sprite;
		updateBootData();
	}

	void onButtonClicked() {
		// Unhooked at once so further taps do nothing until updateBootData adds the handler again.
		button.click -= onButtonClicked;

		if(data.owned) {
			if(onUseButtonClick != null) {
				onUseButtonClick(data.id);
			}
		}else if(onBuyButtonClick != null) {
			onBuyButtonClick(data.purchaseId);
		}
	}

	public void disableForOffline(){
		price.text = string.Empty;
		if(!data.owned){
			button.gameObject.SetActive(false);
			disabledForOffline = true;
		}
	}
	
	public void updateBootData() {
		data.owned = PurchaseStore.retrievePurchase(data.id) || Unibiller.GetPurchaseCount(data.purchaseId) > 0;
		
		if(data.owned) {
			ProgressStore.checkBootUnlockable(data.id, 1);
		}else{
			ProgressStore.checkBoots(data);
			
			// Ownership is read again after checkBoots, so the label matches whatever state that
			// call leaves.
			data.owned = PurchaseStore.retrievePurchase(data.id) || Unibiller.GetPurchaseCount(data.purchaseId) > 0;
		}

		// The boot already selected in settings gets no button.
		bool alreadyUsing = data.id == SettingsStore.retrieveSetting<string>(SettingsIds.bootId);

		button.gameObject.SetActive(!alreadyUsing && !disabledForOffline);

		// Removing before adding keeps at most one handler, and a boot already in use gets none.
		button.click -= onButtonClicked;
		
		if(!alreadyUsing){
			button.setText(data.owned ? StringsStore.retrieve("use") : StringsStore.retrieve("buy"));
			button.click += onButtonClicked;
		}
		
		price.gameObject.SetActive(!data.owned);
	}
}
