using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The game's texts, read once from Resources/strings (a JSON object of key and text).
/// </summary>
public static class StringsStore {

	private static Dictionary<string, string> strings;

	/// <summary>
	/// A key with no text gives the key itself.
	/// </summary>
	public static string retrieve(string key) {
		if (strings == null) {
			TextAsset asset = Resources.Load("strings", typeof(TextAsset)) as TextAsset;
			strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
		}
		string text;
		return key != null && strings.TryGetValue(key, out text) ? text : key;
	}
}
