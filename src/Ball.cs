using System.Collections;
using UnityEngine;

/// <summary>
/// A ball on the pitch. Kicked, it flies under the physics, bent by its spin and by updateCurve;
/// where it crosses the goal line (z = 0, the goal centred on x = 0) it decides the outcome
/// against the goal frame and the goalkeeper, and once finished it is destroyed after a pause.
/// </summary>
public class Ball : MonoBehaviour
{
	public const float radius = 0.11f;
	public const float goalHalfWidth = 3.66f;
	public const float goalHeight = 2.44f;
	public const float postRadius = 0.06f;
	// Outside the frame by less than this is a near miss.
	private const float closeDistance = 1f;
	// Sideways push of the spin, a Magnus force of spin x velocity.
	private const float magnus = 0.03f;
	private const float bounce = 0.6f;
	private const float destroyDelay = 2f;
	private const float maxFlightTime = 5f;

	public bool isGolden;

	/// <summary>
	/// The goalkeeper who reacts to this ball; he saves it if he reaches where it crosses.
	/// </summary>
	public GoalKeeperStateMachine goalKeeper;

	private Vector3 spin;
	private Vector3 lastPosition;
	private bool isShot;
	private bool isFinished;
	private bool isDestroyed;
	private float flightTime;
	private bool isPaused;

	public Rigidbody rigidbody
	{
		get
		{
			return GetComponent<Rigidbody>();
		}
	}

	/// <summary>
	/// A kicked ball that is not yet destroyed.
	/// </summary>
	public bool inPlay
	{
		get
		{
			return isShot && !isDestroyed;
		}
	}

	void Awake()
	{
		// It rests on the spot until kicked.
		rigidbody.isKinematic = true;
		MessageBus.instance.GamePaused += gamePaused;
	}

	public void addForceAndTorque(Vector3 direction, Vector3 torque, float force)
	{
		rigidbody.velocity = direction * force;
		spin = torque;
	}

	public void shoot()
	{
		isShot = true;
		rigidbody.isKinematic = false;
		lastPosition = rigidbody.position;
		AudioManager.instance.play(AudioIds.ballKick);
	}

	public void updateCurve(Vector3 curve)
	{
		rigidbody.velocity += curve;
	}

	/// <summary>
	/// Called by the trigger just above the bar: the ball skims over it.
	/// </summary>
	public void overCrossbar()
	{
		if (!isShot || isFinished)
			return;

		finish(AudioIds.crowdNearMiss);
		MessageBus.instance.dispatchBallCloseToPost(screenPoint(rigidbody.position));
	}

	void OnTriggerEnter(Collider other)
	{
		// A defender of the formation blocks the ball.
		if (isShot && !isFinished && other.GetComponent<SoccerPlayer>() != null)
		{
			rigidbody.velocity = rigidbody.velocity * -0.3f;
			spin = Vector3.zero;
			finish(AudioIds.ballHitDefender);
		}
	}

	void FixedUpdate()
	{
		Rigidbody body = rigidbody;
		// Paused, it keeps still and keeps its velocity for the resume.
		body.isKinematic = isPaused || !isShot;
		if (isPaused)
			return;
		Vector3 position = body.position;
		Vector3 velocity = body.velocity;

		if (isShot && !isFinished)
		{
			flightTime += Time.fixedDeltaTime;
			if (lastPosition.z < 0f && position.z >= 0f)
			{
				float t = -lastPosition.z / (position.z - lastPosition.z);
				velocity = crossGoalLine(lastPosition + (position - lastPosition) * t, velocity);
			}
			else if (flightTime > maxFlightTime)
			{
				finish(AudioIds.crowdBoo);
			}
		}

		velocity += Vector3.Cross(spin, velocity) * magnus * Time.fixedDeltaTime;

		// The ground: a falling ball bounces, a resting one stays on it.
		if (position.y < radius)
		{
			body.position = new Vector3(position.x, radius, position.z);
			if (velocity.y < -1f)
			{
				velocity.y *= -bounce;
				AudioManager.instance.play(AudioIds.ballBounce);
			}
			else if (velocity.y < 0f)
			{
				velocity.y = 0f;
			}
		}

		body.velocity = velocity;
		lastPosition = body.position;
	}

	/// <summary>
	/// Decides the outcome where the ball crosses the goal line and returns its velocity after.
	/// </summary>
	private Vector3 crossGoalLine(Vector3 point, Vector3 velocity)
	{
		Vector2 screen = screenPoint(point);
		float x = Mathf.Abs(point.x);
		// Distances from the ball's centre to the post and to the bar, in the goal's plane.
		float postDistance = point.y <= goalHeight ? Mathf.Abs(x - goalHalfWidth) : new Vector2(x - goalHalfWidth, point.y - goalHeight).magnitude;
		float barDistance = x <= goalHalfWidth ? Mathf.Abs(point.y - goalHeight) : postDistance;

		if (Mathf.Min(postDistance, barDistance) < radius + postRadius)
		{
			finish(AudioIds.ballHitPost);
			if (barDistance < postDistance)
				MessageBus.instance.dispatchBallHitGoalCrossBar(screen);
			else
				MessageBus.instance.dispatchBallHitGoalPost(screen);
			return new Vector3(velocity.x, velocity.y, -velocity.z * 0.5f);
		}

		if (x < goalHalfWidth && point.y < goalHeight)
		{
			if (goalKeeper != null && goalKeeper.reaches(point))
			{
				finish(AudioIds.crowdNearMiss);
				spin = Vector3.zero;
				return Vector3.zero;
			}

			finish(AudioIds.crowdGoal);
			AudioManager.instance.play(AudioIds.ballHitNet);
			MessageBus.instance.dispatchBallInGoal(this);
			return velocity * 0.1f;
		}

		if (Mathf.Min(postDistance, barDistance) < closeDistance)
		{
			finish(AudioIds.crowdNearMiss);
			MessageBus.instance.dispatchBallCloseToPost(screen);
		}
		else
		{
			finish(AudioIds.crowdBoo);
			MessageBus.instance.dispatchBallMissedGoalPost(screen);
		}
		return velocity;
	}

	private void gamePaused(bool isPause)
	{
		isPaused = isPause;
	}

	private void finish(AudioIds sound)
	{
		isFinished = true;
		AudioManager.instance.play(sound);
		StartCoroutine(destroyAfterPause());
	}

	private IEnumerator destroyAfterPause()
	{
		yield return new WaitForSeconds(destroyDelay);

		isDestroyed = true;
		MessageBus.instance.dispatchBallDestroyed(this);
		Destroy(gameObject);
	}

	private Vector2 screenPoint(Vector3 point)
	{
		return Camera.main.WorldToScreenPoint(point);
	}
}
