// Stand-in for the Unity engine: Input (touches and the touch-simulated mouse, fed by EngineHost.swipe), Touch, TouchPhase.
namespace UnityEngine {
	/// <summary>
	/// At most one touch is current, set by the host for a single step, and the mouse calls read
	/// button 0 from its phase.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Touch[] current = new Touch[0];
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches => (Touch[])current.Clone();
		public static bool GetMouseButtonDown(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled);
		public static bool GetMouseButton(int button) => button == 0 && current.Length > 0 && !GetMouseButtonUp(0);

		internal static void set(Touch t) { current = new[] { t }; mousePosition = t.position; }
		internal static void clear() => current = new Touch[0];
		internal static void reset() { clear(); mousePosition = Vector3.zero; }
	}
}
