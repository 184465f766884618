/*
 * Horizontal fill bar whose fill sprite's scale.x is the current value in 0..1. init sets the bar
 * at once, addValue moves a clamped target, and Update steps the fill toward that target by
 * updateSpeed each frame.
 */
using UnityEngine;

public class ValueBarTextured : MonoBehaviour {
	
	public TextMesh title;
	public SpriteRenderer fillBar;
	public SpriteRenderer background;
	
	public float barWidth = 315;
	public float updateSpeed = 0.01f;
	
	private float targetValue;

	private float clampTo0_1(float f) {
		return Mathf.Clamp(f, 0, 1);
	}
	
	public void init(string title, float value) {
		
		this.title.text = title;
		
		targetValue = value;

		setValue(targetValue);
	}

	public void setValue(float value) {

		value = clampTo0_1(value);

		fillBar.transform.localScale = new Vector3(value, fillBar.transform.localScale.y, fillBar.transform.localScale.z);
		
		// The offset keeps the fill's left edge at -barWidth/2, e.g. 0.5 on 315 gives x = -78.75.
		float xPos = (1 - value) / 2 * barWidth * -1;

		fillBar.transform.localPosition = new Vector3(xPos, fillBar.transform.localPosition.y, fillBar.transform.localPosition.z);
	}
	
	public void addValue(float value) {
		targetValue = clampTo0_1(targetValue + value);
	}

	public void Update() {
		float currentValue = fillBar.transform.localScale.x;

		if(currentValue != targetValue) {
			
			float updateStep = currentValue;
			float diff = targetValue - currentValue;
			
			// Within one step it snaps exactly to the target, so the equality check above stops
			// further motion.
			if(Mathf.Abs(diff) <= updateSpeed){
				updateStep = targetValue;
			}else if(diff > 0){
				updateStep = currentValue + updateSpeed;
			}else{
				updateStep = currentValue - updateSpeed;
			}

			setValue(updateStep);

		}
	}
}
