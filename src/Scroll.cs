using UnityEngine;

/// <summary>
/// Moves a list's content inside its clipping area: scrollTo and scrollToInstantly, or a finger
/// dragged on the area (Unity's touch-simulated mouse). The content's position is its local
/// position; both rects are in its parent's units, the content rect relative to that position.
/// </summary>
public class Scroll : MonoBehaviour {

	private Transform content;
	private Rect contentArea;
	private Rect clipArea;

	private bool dragging;
	private Vector3 lastMouse;

	private Vector2 scrollFrom;
	private Vector2 scrollTarget;
	private float scrollTime;
	private float scrollDuration;

	public void init (GameObject content, Rect contentArea, Rect clipArea) {
		this.content = content.transform;
		this.contentArea = contentArea;
		this.clipArea = clipArea;
		scrollDuration = 0;
	}

	/// <summary>
	/// The pane as a list across the screen: placed at top, its rows rowsHeight high from there,
	/// shown over clipHeight below top.
	/// </summary>
	public void initList (float top, float rowsHeight, float clipHeight) {
		transform.localPosition = new Vector3(0f, top, 0f);
		float left = -Dimensions.screenWidth * 0.5f;
		init(gameObject, new Rect(left, -rowsHeight, Dimensions.screenWidth, rowsHeight), new Rect(left, top - clipHeight, Dimensions.screenWidth, clipHeight));
	}

	public void scrollToInstantly (float x, float y) {
		scrollDuration = 0;
		content.localPosition = clamp(new Vector2(x, y));
	}

	public void scrollTo (float x, float y, float seconds) {
		scrollFrom = content.localPosition;
		scrollTarget = clamp(new Vector2(x, y));
		scrollTime = 0;
		scrollDuration = seconds;
	}

	/// <summary>
	/// On an axis where the content is larger than the area, it covers the area: its near edge may
	/// not come inside the area's. On the other axes the content stays where it is.
	/// </summary>
	private Vector3 clamp (Vector2 position) {
		Vector3 current = content.localPosition;
		if (contentArea.width > clipArea.width) {
			current.x = Mathf.Clamp(position.x, clipArea.x + clipArea.width - (contentArea.x + contentArea.width), clipArea.x - contentArea.x);
		}
		if (contentArea.height > clipArea.height) {
			current.y = Mathf.Clamp(position.y, clipArea.y + clipArea.height - (contentArea.y + contentArea.height), clipArea.y - contentArea.y);
		}
		return current;
	}

	void Update () {
		if (content == null) {
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			dragging = isOnClipArea(Input.mousePosition);
			if (dragging) {
				scrollDuration = 0;
				lastMouse = Input.mousePosition;
			}
		} else if (dragging) {
			// Pixels to units: the camera shows Dimensions.displayHeight units over the screen's height.
			Vector3 delta = (Input.mousePosition - lastMouse) * (Dimensions.displayHeight / Screen.height);
			lastMouse = Input.mousePosition;
			content.localPosition = clamp(new Vector2(content.localPosition.x + delta.x, content.localPosition.y + delta.y));
			dragging = Input.GetMouseButton(0);
		}

		if (scrollDuration > 0) {
			scrollTime += Time.deltaTime;
			float t = Mathf.Clamp(scrollTime / scrollDuration, 0, 1);
			content.localPosition = new Vector3(scrollFrom.x + (scrollTarget.x - scrollFrom.x) * t, scrollFrom.y + (scrollTarget.y - scrollFrom.y) * t, content.localPosition.z);
			if (t >= 1) {
				scrollDuration = 0;
			}
		}
	}

	/// <summary>
	/// Whether a screen point falls on the clipping area, seen by a camera centred on the world's
	/// origin.
	/// </summary>
	private bool isOnClipArea (Vector3 screenPoint) {
		float units = Dimensions.displayHeight / Screen.height;
		Vector3 origin = content.parent != null ? content.parent.position : Vector3.zero;
		float x = (screenPoint.x - Screen.width * 0.5f) * units - origin.x;
		float y = (screenPoint.y - Screen.height * 0.5f) * units - origin.y;
		return x >= clipArea.x && x <= clipArea.x + clipArea.width && y >= clipArea.y && y <= clipArea.y + clipArea.height;
	}
}
