/*
 * Static entry point for touch input: touches delegates to the Android tracker, and the start and
 * end calls forward to it while recording the tracking flag. The mouse and default retrievers
 * build the same TouchTrackerTouch arrays from mouse input or Input.touches. Each returns one or
 * more arrays on its first calls in a frame and null after that, which is what ends the read loop
 * in SwipeHit.updateSwipe.
 */
using UnityEngine;

public class TouchTracker {
	private static bool _isTracking = false;
	/// <summary>
	/// Only mirrors the startTracking and endTracking calls.
	/// </summary>
	public static bool isTracking {
		get { return _isTracking; }
	}

	public static TouchTrackerTouch[] touches {
		get {
			return TouchTrackerAndroid.touchRetriever();
		}
	}

	public static void startTracking() {
		_isTracking = true;
		TouchTrackerAndroid.startTracking();
	}

	public static void endTracking() {
		_isTracking = false;
		TouchTrackerAndroid.endTracking();
	}

	#region Mouse
	private static Vector2 mousePreviousPosition = new Vector2();
	private static int mouseFrameCount = 0;
	/// <summary>
	/// Which part of a frame's mouse event comes next: 0 press, 1 hold, 2 release. Each call skips
	/// parts that did not happen and returns on the first that did, so one frame can yield several
	/// single-touch arrays before null.
	/// </summary>
	private static int mouseFramePhase = 0;

	private static TouchTrackerTouch[] mouseTouchRetriever() {
		if (Time.frameCount == mouseFrameCount) {
			return null;
		}
		// Only a call starting at phase 0 returns an empty array when nothing happened; a call
		// resuming at a later phase returns null.
		bool result = (mouseFramePhase == 0);

		if (mouseFramePhase == 0) {
			mouseFramePhase = 1;

			if (Input.GetMouseButtonDown(0)) {
				TouchTrackerTouch[] touches = new TouchTrackerTouch[1];

				Vector2 position = Input.mousePosition;

				TouchTrackerTouch touch = new TouchTrackerTouch {
					deltaPosition = new Vector2(0, 0),
					deltaTime = 0f,
					fingerId = 0,
					position = new Vector2(position.x, position.y),
					phase = TouchPhase.Began
				};
				touches[0] = touch;

				mousePreviousPosition = touch.position;

				return touches;
			}
		}
		if (mouseFramePhase == 1) {
			mouseFramePhase = 2;

			if (Input.GetMouseButton(0)) {
				TouchTrackerTouch[] touches = new TouchTrackerTouch[1];

				Vector2 position = Input.mousePosition;

				TouchTrackerTouch touch = new TouchTrackerTouch {
					deltaPosition = new Vector2(position.x - mousePreviousPosition.x, position.y - mousePreviousPosition.y),
					deltaTime = Time.deltaTime,
					fingerId = 0,
					position = new Vector2(position.x, position.y)
				};
				// A hold with no movement since the last event is reported as Stationary.
				touch.phase = (touch.deltaPosition == Vector2.zero) ? TouchPhase.Stationary : TouchPhase.Moved;
				touches[0] = touch;

				mousePreviousPosition = touch.position;

				return touches;
			}
		}
		if (mouseFramePhase == 2) {
			mouseFramePhase = 0;
			// Recording the frame here makes any further call in this frame return null.
			mouseFrameCount = Time.frameCount;

			if (Input.GetMouseButtonUp(0)) {
				TouchTrackerTouch[] touches = new TouchTrackerTouch[1];

				Vector2 position = Input.mousePosition;

				TouchTrackerTouch touch = new TouchTrackerTouch {
					deltaPosition = new Vector2(0, 0),
					deltaTime = 0f,
					fingerId = 0,
					position = new Vector2(position.x, position.y),
					phase = TouchPhase.Ended
				};
				touches[0] = touch;

				mousePreviousPosition = touch.position;

				return touches;
			}
		}

		if (result) {
			return new TouchTrackerTouch[0];
		}

		return null;
	}
	#endregion

	#region Default
	private static int defaultFrameCount = 0;

	private static TouchTrackerTouch[] defaultTouchRetriever() {
		if (Time.frameCount == defaultFrameCount) {
			return null;
		}
		// Copies Input.touches once per frame; a second call in the same frame returns null.
		defaultFrameCount = Time.frameCount;

		if (Input.touches.Length == 0) {
			return new TouchTrackerTouch[0];
		}

		int touchCount = Input.touches.Length;

		TouchTrackerTouch[] touches = new TouchTrackerTouch[touchCount];
		for (int i = 0;i < touchCount;i ++) {
			TouchTrackerTouch touch = new TouchTrackerTouch {
				deltaPosition = Input.touches[i].deltaPosition,
				deltaTime = Input.touches[i].deltaTime,
				fingerId = Input.touches[i].fingerId,
				phase = Input.touches[i].phase,
				position = Input.touches[i].position
			};
			touches[i] = touch;
		}

		return touches;
	}
	#endregion
}
