using UnityEngine;

public class UnlockableItem : MonoBehaviour {
	
	public GameObject done;
	public GameObject todo;
	public TextMesh text;
	
	public void init(string desc, bool unlocked){
		done.SetActive(unlocked);
		todo.SetActive(!unlocked);
		text.text = desc;
	}
}
