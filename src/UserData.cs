/// <summary>
/// A friend of the player, as a friend list shows them.
/// </summary>
public class UserData {

	public string name;
}
