using UnityEngine;

public class StickMath
{
	/// <summary>
	/// The angle in degrees from v1 to v2, -180..180, positive clockwise: from (0, 1) to (1, 0) is
	/// 90, as a yaw from the forward axis.
	/// </summary>
	public static float signedAngle(Vector2 v1, Vector2 v2)
	{
		float cross = v1.x * v2.y - v1.y * v2.x;
		return -Mathf.Atan2(cross, Vector2.Dot(v1, v2)) * Mathf.Rad2Deg;
	}
}
