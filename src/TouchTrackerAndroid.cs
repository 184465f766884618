using UnityEngine;
using System.Collections.Generic;

public class TouchTrackerAndroid {
	#region Shared
	private struct TouchAndroid {
		public float locationX;
		public float locationY;
		public float previousX;
		public float previousY;
		public double timestamp;
		public int phase;
		public int touchCount;
	}
	#endregion

	#region Storage
	private static Dictionary<int, TouchAndroid> activeTouches = new Dictionary<int, TouchAndroid>();
	#endregion

	#region Android
	private static List<TouchAndroid> touches = new List<TouchAndroid>();
	private static int nextTouchId = 1;
	private static int frameCount = 0;

	private static void fetchTouches() {
		bool continueFetching = true;

		while (continueFetching) {
			TouchAndroid touch = TouchTrackerAndroid.getTouchFromJava();
			if (touch.timestamp != 0) {
				touches.Add(touch);
			} else {
				continueFetching = false;
			}
		}
	}

	private static TouchAndroid getTouchFromJava() {
		TouchAndroid touch = new TouchAndroid();
		#if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaClass touchTrackerHanlder = new AndroidJavaClass("com.garteno.androidtouchtracker.AndroidTouchTrackerHandler")) {
			using (AndroidJavaObject touchObject = touchTrackerHanlder.CallStatic<AndroidJavaObject>("touchTrackerGetTouch")) {
				if (touchObject != null) {
					touch.locationX = touchObject.Get<float>("locationX");
					touch.locationY = touchObject.Get<float>("locationY");
					touch.previousX = touchObject.Get<float>("previousX");
					touch.previousY = touchObject.Get<float>("previousY");
					touch.timestamp = touchObject.Get<double>("timestamp");
					touch.phase = touchObject.Get<int>("phase");
					touch.touchCount = touchObject.Get<int>("touchCount");
				}
			}
		}
		#endif
		
		return touch;
	}

	public static TouchTrackerTouch[] touchRetriever() {
		if (Time.frameCount != frameCount) {
			TouchTrackerAndroid.fetchTouches();
			frameCount = Time.frameCount;

			if (touches.Count == 0) {
				if (activeTouches.Count == 0) {
					return new TouchTrackerTouch[0];
				}
				
				// simulate movement
				TouchTrackerTouch[] touchTrackerTouches = new TouchTrackerTouch[activeTouches.Count];
				int index = 0;
				foreach (KeyValuePair<int, TouchAndroid> item in activeTouches) {
					TouchAndroid activeTouch = item.Value;
					TouchTrackerTouch touch = new TouchTrackerTouch {
						position = new Vector2(activeTouch.locationX, Screen.height - activeTouch.locationY),
						phase = TouchPhase.Stationary,
						deltaPosition = new Vector2(0f, 0f),
						deltaTime = Time.deltaTime,
						fingerId = item.Key
					};
					touchTrackerTouches[index] = touch;
					activeTouch.timestamp += Time.deltaTime;
					index ++;
				}

				return touchTrackerTouches;
			}
		} else if (touches.Count == 0) {
			return null;
		}

		List<TouchAndroid> snapshotTouches = new List<TouchAndroid>();
		int snapshotCount = touches[0].touchCount;

		if (touches.Count >= snapshotCount) {
			for (int i = 0;i < snapshotCount;i ++) {
				snapshotTouches.Add(touches[i]);
			}
			touches.RemoveRange(0, snapshotCount);
		} else {
			// The rest of this event is not fetched yet; it is read with it later.
			return null;
		}

		TouchTrackerTouch[] retVal = new TouchTrackerTouch[snapshotCount];
		Dictionary<int, TouchAndroid> newActiveTouches = new Dictionary<int, TouchAndroid>();
		for (int i = 0;i < snapshotCount;i ++) {

			TouchTrackerTouch touch = new TouchTrackerTouch();
			TouchAndroid touchAndroid = snapshotTouches[i];
			
			touch.position = new Vector2(touchAndroid.locationX, Screen.height - touchAndroid.locationY);
			touch.phase = TouchTrackerAndroid.touchPhase(touchAndroid.phase);
			touch.deltaPosition = new Vector2(touchAndroid.locationX - touchAndroid.previousX, touchAndroid.previousY - touchAndroid.locationY);
			touch.deltaTime = 0;
			touch.fingerId = 0;
			
			// calculate finger id
			foreach (KeyValuePair<int, TouchAndroid> item in activeTouches) {
				if (item.Value.locationX == touchAndroid.previousX && item.Value.locationY == touchAndroid.previousY) {
					touch.deltaTime = (float)(touchAndroid.timestamp - item.Value.timestamp) * 0.001f; // in seconds
					touch.fingerId = item.Key;
					break;
				}
			}
			if (touch.fingerId == 0) {
				touch.fingerId = TouchTrackerAndroid.nextTouchId ++;
			}
			
			retVal[i] = touch;

			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
				newActiveTouches.Add(touch.fingerId, touchAndroid);
			}
		}

		TouchTrackerAndroid.activeTouches = newActiveTouches;

		return retVal;
	}

	private static TouchPhase touchPhase(int phase) {
		switch(phase) {
		case 0:
			return TouchPhase.Began;
		case 1:
			return TouchPhase.Ended;
		case 2:
			return TouchPhase.Moved;
		case 3:
			return TouchPhase.Canceled;
		default:
			return TouchPhase.Canceled;
		}
	}
	
	public static void startTracking() {
		#if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaClass touchTrackerHanlder = new AndroidJavaClass("com.garteno.androidtouchtracker.AndroidTouchTrackerHandler")) {
			touchTrackerHanlder.CallStatic("touchTrackerStartTracking");
		}
		#endif
	}

	public static void endTracking() {
		#if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaClass touchTrackerHanlder = new AndroidJavaClass("com.garteno.androidtouchtracker.AndroidTouchTrackerHandler")) {
			touchTrackerHanlder.CallStatic("touchTrackerEndTracking");
		}
		#endif
	}
	#endregion
}
