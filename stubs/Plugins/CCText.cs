// Stand-in for the CCText text-mesh plug-in: holds the text and colour set on it.
using UnityEngine;

public class CCText : MonoBehaviour {
	public string Text;
	public Color Color;
}
