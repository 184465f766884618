using UnityEngine;

/// <summary>
/// The places just off each edge of the screen that menu parts slide to and from.
/// </summary>
public class TweenHelper : MonoBehaviour {

	public enum TargetType {
		JUST_X,
		JUST_Y
	}

	public static TweenHelper instance { get; private set; }

	public Vector3 left { get { return new Vector3(-Dimensions.displayWidth, 0, 0); } }
	public Vector3 right { get { return new Vector3(Dimensions.displayWidth, 0, 0); } }
	public Vector3 top { get { return new Vector3(0, Dimensions.displayHeight, 0); } }
	public Vector3 bottom { get { return new Vector3(0, -Dimensions.displayHeight, 0); } }

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// position with its x (JUST_X) or its y (JUST_Y) taken from edge.
	/// </summary>
	public static Vector3 getTargetPosition (Vector3 position, Vector3 edge, TargetType type) {
		if (type == TargetType.JUST_X) {
			return new Vector3(edge.x, position.y, position.z);
		}
		return new Vector3(position.x, edge.y, position.z);
	}
}
