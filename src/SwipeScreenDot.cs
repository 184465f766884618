/*
 * Page indicator dot that shows its selected child only when selected.
 */
using UnityEngine;

public class SwipeScreenDot : MonoBehaviour {

	public GameObject selected;

	public void select(bool shouldSelect){
		selected.SetActive(shouldSelect);
	}
}
