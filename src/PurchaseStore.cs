using UnityEngine;

/// <summary>
/// Items the player owns outside the store's own records (boots unlocked by progress), kept in
/// PlayerPrefs.
/// </summary>
public static class PurchaseStore {

	public static bool retrievePurchase(string id) {
		return PlayerPrefs.GetInt("purchase_" + id, 0) == 1;
	}

	public static void storePurchase(string id) {
		PlayerPrefs.SetInt("purchase_" + id, 1);
	}
}
