/*
 * Large boot card that extends the base row with the boot's name, power and curve bars, and one
 * row per unlock condition. The first condition reuses the prefab row and each further one is a
 * clone stacked below it. The localized store price fills the price text, and an "or" divider
 * appears only when the boot can be both unlocked and bought.
 */
using UnityEngine;

public class BootListLargeItem : BootListItem {
	
	private const float itemSize = 85;
	
	public TextMesh bootName;
	public UnlockableItem unlockableItem;
	public TextMesh orText;
	public GameObject orDivider;
	
	public ValueBarTextured powerBar;
	public ValueBarTextured curveBar;
	
	public override void init(BootsData bootsData) {
		base.init(bootsData);

		data = bootsData;
		bootName.text = bootsData.name;
		
		// Stats are scaled by a tenth for the bar, e.g. 7 fills 0.7 of it, and the bar clamps
		// anything above 1.
		float power = bootsData.showPower / 10.0f;
		float curve = bootsData.showCurve / 10.0f;
		
		powerBar.init(StringsStore.retrieve("power") + ":", power);
		curveBar.init(StringsStore.retrieve("curve") + ":", curve);

		if(bootsData.unlockableIds.Length == 0) {
			unlockableItem.gameObject.SetActive(false);
		}else{

			float unlockProgress = ProgressStore.retrieveUnlockable(bootsData.unlockableIds[0]);
			// Counts as unlocked only when progress is exactly 1.0.
			bool unlocked = unlockProgress == 1.0f ? true : false;
			
			unlockableItem.init(BootsHelpers.createUnlockableMessage(bootsData.unlockableIds[0]), unlocked);
		}

		// Clones start at index 1 and sit itemSize (85) lower per index, e.g. index 2 is 170 below
		// the first row.
		for(int i = 1; i < bootsData.unlockableIds.Length; i++) {
			
			float unlockProgress = ProgressStore.retrieveUnlockable(bootsData.unlockableIds[i]);
			bool unlocked = unlockProgress == 1.0f ? true : false;
			
			GameObject duplicate = Instantiate(unlockableItem.gameObject) as GameObject;
			UnlockableItem item = duplicate.GetComponent<UnlockableItem>();
			item.init(BootsHelpers.createUnlockableMessage(bootsData.unlockableIds[i]), unlocked);
			item.transform.parent = this.transform;
			item.transform.localPosition = new Vector3(unlockableItem.transform.localPosition.x, unlockableItem.transform.localPosition.y - i * itemSize, unlockableItem.transform.localPosition.z);
		}

		orText.text = StringsStore.retrieve("or");

		bool showOr = false;
		PurchasableItem purchShoes = Unibiller.GetPurchasableItemById(bootsData.purchaseId);
		if(purchShoes != null)
		{
			this.price.text = purchShoes.localizedPriceString;

			// With no store item or an empty price string, the divider stays hidden.
			showOr = bootsData.unlockableIds.Length > 0 && this.price.text.Length > 0; 
		}

		orDivider.gameObject.SetActive(showOr);
	}
}
