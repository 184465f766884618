/*
 * Shows one credits line by writing it into a text mesh.
 */
using UnityEngine;

public class CreditsListItem : MonoBehaviour {
	
	public TextMesh lineMesh;
	
	public void init(string line){
		lineMesh.text = line;
	}
}
