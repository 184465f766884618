using UnityEngine;

/// <summary>
/// Holds the merchandise prefabs by key and the shirt tops by shirt pattern.
/// </summary>
public class MerchandiseManager : MonoBehaviour {
	public string[] merchKeys;
	public MerchandiseItem[] merchPrefabs;

	public string[] shirtTypes;
	public Sprite[] topShirtSprites;

	private static MerchandiseManager _instance;
	public static MerchandiseManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.Find("MerchandiseManager").GetComponent<MerchandiseManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A new copy of the key's prefab, or null for an unknown key.
	/// </summary>
	public MerchandiseItem createMerchItemForKey(string key) {
		for (int i = 0; i < merchKeys.Length; i++) {
			if (merchKeys[i] == key) {
				return Instantiate(merchPrefabs[i]) as MerchandiseItem;
			}
		}
		return null;
	}

	/// <summary>
	/// An unknown shirt pattern gets the first top.
	/// </summary>
	public Sprite getTopSpriteForShirtType(string shirtType) {
		int index = 0;
		for (int i = 0; i < shirtTypes.Length; i++) {
			if (shirtTypes[i] == shirtType) {
				index = i;
			}
		}
		return topShirtSprites[index];
	}
}
