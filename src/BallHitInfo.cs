using UnityEngine;

/// <summary>
/// What a kick did, dispatched with MessageBus.BallHit.
/// </summary>
public class BallHitInfo
{
	public Vector3 hitPosition;
	public Vector3 hitDirection;
	public float swipeSpeed;
	public float hitPower;
	public float ballOffset;
	public Ball ball;
}
