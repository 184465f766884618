using UnityEngine;
using System.Collections;

/// <summary>
/// A screen of the menus. The owner (App) inits it, moves between screens with tweenOut, setActive
/// and tweenIn, and wires the click delegates of its buttons.
/// </summary>
public class Menu : MonoBehaviour {

	public Button backButton;

	protected bool tweening;

	public virtual void init () {
	}

	public virtual void setActive (bool isActive) {
		gameObject.SetActive(isActive);
	}

	/// <summary>
	/// A plain menu appears and leaves at once; menus that slide override these.
	/// </summary>
	public virtual IEnumerator tweenIn () {
		yield break;
	}

	public virtual IEnumerator tweenOut () {
		yield break;
	}

	/// <summary>
	/// A tween moving target to the world position over half a second, for a GoTweenFlow.
	/// </summary>
	public GoTween createPosTween (Transform target, Vector3 position) {
		return StickUtil.createPosTween(target, position);
	}
}
