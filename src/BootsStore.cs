/*
 * Parses Resources/boots.json anew on every call; retrieveBootsById scans that freshly parsed
 * array in file order.
 */
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Reads the boots list from Resources/boots.json.
/// </summary>
public static class BootsStore {

	public static BootsData[] retrieveAllBoots() {
		TextAsset asset = Resources.Load("boots", typeof(TextAsset)) as TextAsset;
		return JsonConvert.DeserializeObject<BootsData[]>(asset.text);
	}

	public static BootsData retrieveBootsById(string id) {
		foreach(BootsData boots in retrieveAllBoots()) {
			if(boots.id == id) {
				return boots;
			}
		}
		// No boots carry the id; Game then falls back to the first boots.
		return null;
	}
}
