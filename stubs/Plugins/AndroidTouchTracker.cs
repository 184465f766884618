// Stand-in for the Android touch-tracker Java plug-in (class com.garteno.androidtouchtracker.AndroidTouchTrackerHandler):
// while tracking, it queues the touches the host feeds (EngineHost.touchFed) as the Java side queues Android's touch events,
// in screen pixels with y down, a timestamp in milliseconds and the number of touches of that event.
using System.Collections.Generic;
using UnityEngine;

public class AndroidTouchTrackerHandler {
	public const string javaClassName = "com.garteno.androidtouchtracker.AndroidTouchTrackerHandler";

	public class TouchObject {
		public float locationX;
		public float locationY;
		public float previousX;
		public float previousY;
		public double timestamp;
		public int phase;
		public int touchCount;
	}

	static AndroidTouchTrackerHandler handler;

	readonly Queue<TouchObject> queue = new Queue<TouchObject>();
	readonly List<TouchObject> lastEvent = new List<TouchObject>();
	readonly Dictionary<int, Vector2> locations = new Dictionary<int, Vector2>();
	bool tracking;
	int lastFrame = -1;

	/// <summary>
	/// Registers the plug-in under its Java class name and listens to the host's touches (once).
	/// </summary>
	public static void register() {
		if (handler == null) {
			handler = new AndroidTouchTrackerHandler();
			EngineHost.touchFed += handler.feed;
		}
		AndroidJavaClass.register(javaClassName, handler);
	}

	public TouchObject touchTrackerGetTouch() {
		return queue.Count > 0 ? queue.Dequeue() : null;
	}

	public void touchTrackerStartTracking() {
		tracking = true;
	}

	public void touchTrackerEndTracking() {
		tracking = false;
		queue.Clear();
		locations.Clear();
	}

	void feed(Touch touch) {
		// Android reports no stationary touches; the tracker simulates them.
		if (!tracking || touch.phase == TouchPhase.Stationary) {
			return;
		}
		if (Time.frameCount != lastFrame) {
			lastFrame = Time.frameCount;
			lastEvent.Clear();
		}
		Vector2 location = new Vector2(touch.position.x, Screen.height - touch.position.y);
		Vector2 previous;
		if (touch.phase == TouchPhase.Began || !locations.TryGetValue(touch.fingerId, out previous)) {
			previous = location;
		}
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			locations.Remove(touch.fingerId);
		} else {
			locations[touch.fingerId] = location;
		}
		TouchObject touchObject = new TouchObject {
			locationX = location.x,
			locationY = location.y,
			previousX = previous.x,
			previousY = previous.y,
			timestamp = 1 + Time.time * 1000.0,
			phase = touch.phase == TouchPhase.Began ? 0 : touch.phase == TouchPhase.Ended ? 1 : touch.phase == TouchPhase.Moved ? 2 : 3
		};
		// The touches of one frame are one event: each carries their number.
		lastEvent.Add(touchObject);
		foreach (TouchObject eventTouch in lastEvent) {
			eventTouch.touchCount = lastEvent.Count;
		}
		queue.Enqueue(touchObject);
	}
}
