/*
 * Shows one disclaimer line by writing it into a text mesh.
 */
using UnityEngine;

public class DisclaimerListItem : MonoBehaviour {
	
	public TextMesh lineMesh;

	public void init(string line){
		lineMesh.text = line;
	}
}
