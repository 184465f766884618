using UnityEngine;

/// <summary>
/// Where the camera stands for a shot and where the goalkeeper waits (a camera of
/// Resources/formations.json); cameraAngles are the camera's Euler angles in degrees.
/// </summary>
public class CameraPosition
{
	public int id;
	public Vector3 cameraPosition;
	public Vector3 cameraAngles;
	public Vector3 goalkeeperPosition;

	public Quaternion cameraRotation
	{
		get
		{
			return Quaternion.Euler(cameraAngles);
		}
	}
}
