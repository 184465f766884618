/*
 * Two fill bars grow from opposite ends of one track, each value being a fill's scale.x in 0..1.
 * init applies the starting values at once. setTargetValues sets clamped targets and per-side
 * speeds so both sides arrive in the same frame, and Update steps each fill toward its target.
 * When requested, the frame in which a side lands moves an optional Animation on this object to
 * the meeting point and plays it at triple speed.
 */
using UnityEngine;

public class ValueBarTexturedDoubleEnded : MonoBehaviour {

	public TextMesh title;
	public SpriteRenderer fillBarLeft;
	public SpriteRenderer fillBarRight;
	public SpriteRenderer background;

	public Transform finishedMovingAnimTransform;

	float updateSpeedLeft;
	float updateSpeedRight;

	float targetValueLeft;
	float targetValueRight;

	public float startingValueLeft;
	public float startingValueRight;

	public float barWidth = 315f;
	public float updateSpeed = 0.01f;

	bool playAnimAtFinish;
	Animation finishedMovingAnim;

	/// <summary>
	/// Marks a side that took no step this frame; it lies outside 0..1, so it never equals a
	/// target.
	/// </summary>
	static readonly float sBogus = 999f;

	/// <summary>
	/// Exact float comparison works because Update snaps each fill onto its target.
	/// </summary>
	public bool isMoving() {
		return fillBarLeft.transform.localScale.x != targetValueLeft || fillBarRight.transform.localScale.x != targetValueRight;
	}
	
	public void Awake()
	{
		// Cached once; the finish animation is skipped when this object has no Animation or clip.
		finishedMovingAnim = gameObject.GetComponent<Animation>();
	}

	public void init(string title) {
		
		if(this.title != null)
		{
			this.title.text = title;
		}

		// Targets equal the starting values, so Update holds the bars still until setTargetValues
		// is called.
		targetValueLeft = startingValueLeft;
		targetValueRight = startingValueRight;

		setValues(startingValueLeft, startingValueRight);
	}

	private void setLeftValue(float valueLeft) {
		setBarValue(fillBarLeft.gameObject, valueLeft, false);
	}

	private void setRightValue(float valueRight) {
		setBarValue(fillBarRight.gameObject, valueRight, true);
	}

	private void setBarValue(GameObject bar, float value, bool isOnRight) {
		
		bar.transform.localScale = new Vector3(value, bar.transform.localScale.y, bar.transform.localScale.z);
		
		// The left fill shifts negative and the right positive, keeping each outer edge at
		// ±barWidth/2, e.g. value 0.4 puts the right fill at 94.5.
		float xPos = (1 - value) / 2 * barWidth;
		if(!isOnRight){
			xPos *= -1;
		}
		
		bar.transform.localPosition = new Vector3(xPos, bar.transform.localPosition.y, bar.transform.localPosition.z);
	}

	public void setValues(float valueLeft, float valueRight) {

		setLeftValue(clampTo0_1(valueLeft));
		setRightValue(clampTo0_1(valueRight));
	}

	public void setTargetValues(float valueLeft, float valueRight, bool playAnim = false) {

		// Stays set until a landing plays the animation or a later call replaces it.
		playAnimAtFinish = playAnim;

		targetValueLeft = clampTo0_1(valueLeft);
		targetValueRight = clampTo0_1(valueRight);

		float deltaLeft = Mathf.Abs(targetValueLeft - fillBarLeft.transform.localScale.x);
		float deltaRight = Mathf.Abs(targetValueRight - fillBarRight.transform.localScale.x);

		updateSpeedLeft = updateSpeed;
		updateSpeedRight = updateSpeed;

		// The side with the larger gap keeps the full speed and the other is scaled by the ratio,
		// e.g. gaps 0.6 and 0.3 give 0.01 and 0.005. When both gaps are zero, 0/0 makes the left
		// speed NaN, but Update skips sides already on target.
		if(deltaLeft > deltaRight) {
			updateSpeedRight *= deltaRight / deltaLeft;
		}else{
			updateSpeedLeft *= deltaLeft / deltaRight;
		}
	}

	private float clampTo0_1(float f) {
		return Mathf.Clamp(f, 0, 1);
	}

	public void Update() {

		// Reset each frame so the landing check below sees only steps taken in this frame.
		float updateStepLeft = sBogus;
		float updateStepRight = sBogus;

		float currentValueLeft = fillBarLeft.transform.localScale.x;

		if(currentValueLeft != targetValueLeft) {
			
			updateStepLeft = currentValueLeft;
			float diff = targetValueLeft - currentValueLeft;
			
			if(Mathf.Abs(diff) <= updateSpeedLeft){
				updateStepLeft = targetValueLeft;
			}else if(diff > 0){
				updateStepLeft = currentValueLeft + updateSpeedLeft;
			}else{
				updateStepLeft = currentValueLeft - updateSpeedLeft;
			}

			if(updateStepLeft != sBogus) {
				setLeftValue(updateStepLeft);
			}
		}

		float currentValueRight = fillBarRight.transform.localScale.x;
		
		if(currentValueRight != targetValueRight) {
			
			updateStepRight = currentValueRight;
			float diff = targetValueRight - currentValueRight;
			
			if(Mathf.Abs(diff) <= updateSpeedRight){
				updateStepRight = targetValueRight;
			}else if(diff > 0){
				updateStepRight = currentValueRight + updateSpeedRight;
			}else{
				updateStepRight = currentValueRight - updateSpeedRight;
			}

			if(updateStepRight != sBogus) {
				setRightValue(updateStepRight);
			}
		}

		if(playAnimAtFinish &&
		   	finishedMovingAnim != null &&
		   	finishedMovingAnim.clip != null &&
		   	finishedMovingAnimTransform != null
		   )
		{
			// Only fires in the frame where a side lands on its target; the hit point splits the
			// gap between fills by the left's share of the two fills.
			if(updateStepLeft == targetValueLeft || updateStepRight == targetValueRight)
			{
				// E.g. left fill 0.3 at -110.25 and right fill 0.6 at 63 give xLen 173.25 and a
				// hit point of -110.25 + 173.25 × (0.3/0.9) = -52.5.
				float xLen = fillBarRight.transform.localPosition.x - fillBarLeft.transform.localPosition.x;
				float hitPoint = fillBarLeft.transform.localPosition.x + xLen * (fillBarLeft.transform.localScale.x / (fillBarRight.transform.localScale.x + fillBarLeft.transform.localScale.x));
				finishedMovingAnimTransform.localPosition = new Vector3(hitPoint, finishedMovingAnimTransform.localPosition.y, finishedMovingAnimTransform.localPosition.z);
				
				// Rewinding before Play restarts the clip even mid-play, and clearing the flag
				// limits it to one play per setTargetValues call with playAnim.
				finishedMovingAnim[finishedMovingAnim.clip.name].speed = 3;
				finishedMovingAnim.Rewind();
				finishedMovingAnim.Play();
				
				playAnimAtFinish = false;
			}
		}
	}
}
