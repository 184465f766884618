// Stand-in for the Unibill billing plug-in (Unibiller, PurchasableItem): not a store. Prices come
// from the project's inventory, Resources/unibillInventory.json; it answers unpaid: nothing is
// bought here, and a purchase count is set only by a test's own call to setPurchaseCount.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class PurchasableItem {
	public string id;
	public string localizedPriceString;
}

public static class Unibiller {

	private static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static int GetPurchaseCount(string id) {
		int count;
		return purchaseCounts.TryGetValue(id, out count) ? count : 0;
	}

	public static PurchasableItem GetPurchasableItemById(string id) {
		TextAsset asset = Resources.Load("unibillInventory", typeof(TextAsset)) as TextAsset;
		foreach(PurchasableItem item in JsonConvert.DeserializeObject<PurchasableItem[]>(asset.text)) {
			if(item.id == id) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Test side only: what the store reports as bought for id (0 takes it back).
	/// </summary>
	public static void setPurchaseCount(string id, int count) {
		purchaseCounts[id] = count;
	}
}
