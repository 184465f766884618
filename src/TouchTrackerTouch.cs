using UnityEngine;

/// <summary>
/// One touch of a TouchTracker snapshot, in screen pixels with y up, as Unity's Touch.
/// </summary>
public struct TouchTrackerTouch
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int fingerId;
	public TouchPhase phase;
}
