/*
 * Boot row showing the name, power and curve bars (stats scaled by a tenth) and the localized
 * store price when the store knows the purchase id. Ownership and the button are handled by the
 * base init.
 */
using UnityEngine;

public class BootListSmallItemWithParams : BootListItem {

	public TextMesh bootName;

	public ValueBarTextured powerBar;
	public ValueBarTextured curveBar;

	public override void init(BootsData bootsData) {

		base.init(bootsData);
		
		data = bootsData;
		bootName.text = bootsData.name;
		
		float power = bootsData.showPower / 10.0f;
		float curve = bootsData.showCurve / 10.0f;
		
		powerBar.init(StringsStore.retrieve("power") + ":", power);
		curveBar.init(StringsStore.retrieve("curve") + ":", curve);

		PurchasableItem purchShoes = Unibiller.GetPurchasableItemById(bootsData.purchaseId);
		if(purchShoes != null)
		{
			this.price.text = purchShoes.localizedPriceString;
		}
	}
}
