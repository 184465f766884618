/*
 * Shows a region label by looking up the given key in StringsStore.
 */
using UnityEngine;

public class RegionListItem : MonoBehaviour {
	
	public TextMesh label;

	public void init(string text){
		label.text = StringsStore.retrieve(text);
	}
}
