/// <summary>
/// Texts for the boots rows.
/// </summary>
public static class BootsHelpers {

	/// <summary>
	/// The condition's text, e.g. "Score 50 goals": the string "unlock_" + its type, given its count
	/// or the name of the boots it asks for.
	/// </summary>
	public static string createUnlockableMessage(string id) {
		UnlockableData unlockable = ProgressStore.retrieveUnlockableData(id);
		string target = unlockable.type == "boots" ? BootsStore.retrieveBootsById(unlockable.target).name : unlockable.count.ToString();
		return string.Format(StringsStore.retrieve("unlock_" + unlockable.type), target);
	}
}
