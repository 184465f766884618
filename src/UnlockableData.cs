/// <summary>
/// One unlock condition from unlockables.json: "goals" or "games" is done at count goals scored or
/// games played, "fanLevel" at fan challenge level count, "boots" when the boots named by target
/// are owned.
/// </summary>
public class UnlockableData {
	public string id;
	public string type;
	public string target;
	public int count;
}
