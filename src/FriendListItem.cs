using UnityEngine;

/// <summary>
/// One row of the friend list: the friend's name.
/// </summary>
public class FriendListItem : MonoBehaviour {

	public TextMesh nameText;

	public void init (UserData user) {
		nameText.text = user.name;
	}
}
