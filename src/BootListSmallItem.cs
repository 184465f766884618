/*
 * Compact boot row that adds a description and a logo loaded from Resources under BootsLogo by
 * boot id. It fills the store price only when the description is non-empty.
 */
using UnityEngine;

public class BootListSmallItem : BootListItem {
	
	public SpriteRenderer logo;
	public TextMesh descriptionMesh;
	
	public void init(BootsData bootsData, string description) {
		base.init(bootsData);
		
		descriptionMesh.text = description;
		logo.sprite = Resources.Load("BootsLogo/" + bootsData.id + "_logo", typeof(Sprite)) as Sprite;

		if(description != string.Empty){

			PurchasableItem purchShoes = Unibiller.GetPurchasableItemById(bootsData.purchaseId);
			if(purchShoes != null){
				this.price.text = purchShoes.localizedPriceString;
			}
		}
	}
}
