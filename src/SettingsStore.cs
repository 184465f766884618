using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The player's settings, kept in PlayerPrefs under the names of SettingsIds.
/// </summary>
public static class SettingsStore {

	/// <summary>
	/// Reads an int, float, bool (stored as 1 or 0) or string setting. A missing number is 0, a
	/// missing string null, but hasScoredGoldWD, which callers compare with "false", reads "false".
	/// </summary>
	public static T retrieveSetting<T>(SettingsIds id) {
		string key = id.ToString();
		object value;
		if (typeof(T) == typeof(int)) {
			value = PlayerPrefs.GetInt(key);
		} else if (typeof(T) == typeof(float)) {
			value = PlayerPrefs.GetFloat(key);
		} else if (typeof(T) == typeof(bool)) {
			value = PlayerPrefs.GetInt(key) == 1;
		} else if (PlayerPrefs.HasKey(key)) {
			value = PlayerPrefs.GetString(key);
		} else {
			value = id == SettingsIds.hasScoredGoldWD ? "false" : null;
		}
		return (T)value;
	}

	public static void storeSetting(SettingsIds id, int value) {
		PlayerPrefs.SetInt(id.ToString(), value);
	}

	public static void storeSetting(SettingsIds id, float value) {
		PlayerPrefs.SetFloat(id.ToString(), value);
	}

	public static void storeSetting(SettingsIds id, bool value) {
		PlayerPrefs.SetInt(id.ToString(), value ? 1 : 0);
	}

	public static void storeSetting(SettingsIds id, string value) {
		PlayerPrefs.SetString(id.ToString(), value);
	}

	/// <summary>
	/// The player's fan team: the team of Resources/fanteams named by fcPlayerTeam in any case, or
	/// null when none is.
	/// </summary>
	public static FanTeam retrieveFanTeam() {
		string name = retrieveSetting<string>(SettingsIds.fcPlayerTeam);
		TextAsset teams = Resources.Load("fanteams", typeof(TextAsset)) as TextAsset;
		return System.Array.Find(JsonConvert.DeserializeObject<FanTeam[]>(teams.text), team => string.Equals(team.name, name, System.StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// The opponent of the player's fixture, kept for the match against it.
	/// </summary>
	public static void storeOpponentTeam(FanTeam team) {
		PlayerPrefs.SetString("fcOpponentTeam", JsonConvert.SerializeObject(team));
	}

	/// <summary>
	/// The opponent kept by storeOpponentTeam.
	/// </summary>
	public static FanTeam retrieveOpponentTeam() {
		return JsonConvert.DeserializeObject<FanTeam>(PlayerPrefs.GetString("fcOpponentTeam"));
	}
}
