using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Progress of the unlock conditions (unlockables.json), 0 to 1 each, kept in PlayerPrefs. A
/// condition counts as done only at exactly 1.0.
/// </summary>
public static class ProgressStore {

	public static float retrieveUnlockable(string id) {
		return PlayerPrefs.GetFloat("unlockable_" + id, 0);
	}

	private static void storeUnlockable(string id, float progress) {
		PlayerPrefs.SetFloat("unlockable_" + id, Mathf.Clamp(progress, 0, 1));
	}

	private static UnlockableData[] retrieveAllUnlockables() {
		TextAsset asset = Resources.Load("unlockables", typeof(TextAsset)) as TextAsset;
		return JsonConvert.DeserializeObject<UnlockableData[]>(asset.text);
	}

	public static UnlockableData retrieveUnlockableData(string id) {
		foreach(UnlockableData unlockable in retrieveAllUnlockables()) {
			if(unlockable.id == id) {
				return unlockable;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the progress of the conditions that ask for owning the given boots.
	/// </summary>
	public static void checkBootUnlockable(string bootId, int progress) {
		foreach(UnlockableData unlockable in retrieveAllUnlockables()) {
			if(unlockable.type == "boots" && unlockable.target == bootId) {
				storeUnlockable(unlockable.id, progress);
			}
		}
	}

	/// <summary>
	/// Brings the boots' conditions up to date; when all are done (or the boots are free: no
	/// conditions and nothing to buy) the boots are recorded as owned in PurchaseStore.
	/// </summary>
	public static void checkBoots(BootsData boots) {
		bool complete = boots.unlockableIds.Length > 0 || string.IsNullOrEmpty(boots.purchaseId);

		foreach(string id in boots.unlockableIds) {
			updateCountUnlockable(retrieveUnlockableData(id));
			complete &= retrieveUnlockable(id) == 1.0f;
		}

		if(complete) {
			PurchaseStore.storePurchase(boots.id);
			checkBootUnlockable(boots.id, 1);
		}
	}

	/// <summary>
	/// Brings the goals and games conditions up to date with the matches counted so far.
	/// </summary>
	public static void checkWorldDomUnlockables() {
		foreach(UnlockableData unlockable in retrieveAllUnlockables()) {
			updateCountUnlockable(unlockable);
		}
	}

	/// <summary>
	/// A goals or games condition's progress: the count so far over the count it asks for.
	/// </summary>
	private static void updateCountUnlockable(UnlockableData unlockable) {
		if(unlockable.type == "goals") {
			storeUnlockable(unlockable.id, SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGoals) / (float)unlockable.count);
		}else if(unlockable.type == "games") {
			storeUnlockable(unlockable.id, SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) / (float)unlockable.count);
		}
	}

	/// <summary>
	/// The result kept for a World Domination level, or null before one is kept.
	/// </summary>
	public static WorldDomScoreData retrieveWorldDomById(string matchId) {
		string json = PlayerPrefs.GetString("worldDom_" + matchId, null);
		return json == null ? null : JsonConvert.DeserializeObject<WorldDomScoreData>(json);
	}

	public static void storeWorldDom(WorldDomScoreData data) {
		PlayerPrefs.SetString("worldDom_" + data.id, JsonConvert.SerializeObject(data));
	}

	/// <summary>
	/// A level is dominated once a result with stars is kept for it.
	/// </summary>
	public static bool hasDominatedLevel(string matchId) {
		WorldDomScoreData data = retrieveWorldDomById(matchId);
		return data != null && data.stars > 0;
	}

	/// <summary>
	/// Sets the progress of the conditions that ask for a fan challenge level.
	/// </summary>
	public static void checkFanChallengeUnlockablesForLevel(int level) {
		foreach(UnlockableData unlockable in retrieveAllUnlockables()) {
			if(unlockable.type == "fanLevel") {
				storeUnlockable(unlockable.id, level / (float)unlockable.count);
			}
		}
	}
}
