/*
 * Draws a value bar as a quad shrunk horizontally to the value and shifted so one edge stays
 * fixed. Its vertex colours fade from the main colour toward a blend set by the value.
 */
using UnityEngine;

public class ValueBar : MonoBehaviour {

	public TextMesh title;
	public Transform quad;
	public Color mainColour = new Color(0.57f, 0.83f, 0.19f);
	public Color secondaryColour = new Color(0.01f, 0.6f, 0.13f);

	public void init(string title, float value){
		Mesh mesh = quad.GetComponent<MeshFilter>().mesh;
		mesh.colors = vertexColours(mainColour, secondaryColour, value);

		float baseScaleX = quad.localScale.x;
		// Shifting by half the lost width holds the edge in place, e.g. value 0.25 with scale 2
		// moves the centre left by 0.75.
		float baseX = quad.position.x - (1 - value) * 0.5f * baseScaleX;

		this.title.text = title;
		quad.localScale = new Vector3(baseScaleX * value, quad.localScale.y, quad.localScale.z);
		quad.position = new Vector3(baseX, quad.position.y, quad.position.z);
	}

	private Color[] vertexColours(Color color1, Color color2, float value)
	{
		Color[] colors = new Color[4];
		
		// Vertices 1 and 2 get a blend that reaches color2 at value 1, while vertices 0 and 3 keep
		// color1.
		Color centre = (1 - value) * color1 + value * color2;

		colors[0] = color1;
		colors[1] = centre;
		colors[2] = centre;
		colors[3] = color1;

		return colors;
	}
}
