using UnityEngine;

/// <summary>
/// Holds the prefabs of the menus' list rows and overlays and makes copies of them.
/// </summary>
public class MenuManager : MonoBehaviour {

	public static MenuManager instance { get; private set; }

	public CreditsListItem creditsListItem;
	public DisclaimerListItem disclaimerListItem;
	public FriendListItem friendListItem;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	public CreditsListItem instantiateCreditsListItem () {
		return create(creditsListItem);
	}

	public DisclaimerListItem instantiateDisclaimerListItem () {
		return create(disclaimerListItem);
	}

	public FriendListItem instantiateFriendListItem () {
		return create(friendListItem);
	}

	private T create<T> (T prefab) where T : Component {
		return (Instantiate(prefab.gameObject) as GameObject).GetComponent<T>();
	}
}
