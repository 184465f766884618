/*
 * Star marker that shows its enabled or disabled child to match the given state.
 */
using UnityEngine;

public class WorldDomItemStar : MonoBehaviour {
	
	public GameObject disabledStar;
	public GameObject enabledStar;

	public void enable(bool isEnabled){
		disabledStar.SetActive(!isEnabled);
		enabledStar.SetActive(isEnabled);
	}
}
