using UnityEngine;

/// <summary>
/// The goalkeeper's behaviour: standing ready (Idle); on a kick (React) he foresees where the ball
/// will cross his line and steps to catch it low, mid or high when it is within reach, or dives
/// toward it; a dive ends with StandUp, then back to Idle at his place.
/// </summary>
public class GoalKeeperStateMachine
{
	/// <summary>
	/// The match being played, whose gkSpeed (his dive), gkSideSpeed (his step), in metres a
	/// second, and gkDiveLength are those of the current half; the game sets it.
	/// </summary>
	public static MatchData matchData;

	// How far from his body his hands reach, and how high.
	private const float reach = 0.9f;
	private const float reachHeight = 2.4f;
	// Above lowHeight a ball is mid, above midHeight high.
	private const float lowHeight = 0.7f;
	private const float midHeight = 1.5f;

	public bool hasToReact;

	private StateID _currentStateID = StateID.Idle;

	private GoalKeeper goalKeeper;
	private GoalKeeperAnimator animator;
	private Transform transform;

	private Vector3 homePosition;
	private Vector3 targetPosition;
	private float speed;
	private bool isDiving;

	public GoalKeeperStateMachine(GoalKeeper goalKeeper, GoalKeeperAnimator animator, Transform transform)
	{
		this.goalKeeper = goalKeeper;
		this.animator = animator;
		this.transform = transform;
		homePosition = transform.position;
		animator.onAnimationEnd = animationEnd;
	}

	public StateID currentStateID
	{
		get
		{
			return _currentStateID;
		}
	}

	/// <summary>
	/// Places him at position, facing the camera across the ground, ready.
	/// </summary>
	public void setGKPosition(Vector3 cameraPosition, Vector3 position)
	{
		homePosition = position;
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(new Vector3(cameraPosition.x - position.x, 0f, cameraPosition.z - position.z));
		_currentStateID = StateID.Idle;
	}

	public void update()
	{
		// He goes for the ball while it is in play, and once up again walks back to his place.
		if (_currentStateID == StateID.React || (goalKeeper.ball != null && goalKeeper.ball.inPlay))
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
		else if (_currentStateID == StateID.Idle)
			transform.position = Vector3.MoveTowards(transform.position, homePosition, matchData.gkSideSpeed * Time.deltaTime);
	}

	public void performTransition(Transition transition)
	{
		if (transition == Transition.BallHit)
		{
			_currentStateID = StateID.React;
			if (hasToReact)
			{
				hasToReact = false;
				react(goalKeeper.ball);
			}
		}
		else if (transition == Transition.AnimationEnd)
		{
			if (_currentStateID == StateID.React && isDiving)
			{
				_currentStateID = StateID.StandUp;
				animator.standUp();
			}
			else if (_currentStateID != StateID.Idle)
			{
				_currentStateID = StateID.Idle;
				animator.idle();
			}
		}
	}

	/// <summary>
	/// Whether his hands are where the ball crosses the goal line.
	/// </summary>
	public bool reaches(Vector3 point)
	{
		return Mathf.Abs(point.x - transform.position.x) <= reach + Ball.radius && point.y <= reachHeight;
	}

	/// <summary>
	/// Where the ball, flying on as it flies now, crosses his line, and how he goes for it.
	/// </summary>
	private void react(Ball ball)
	{
		ball.goalKeeper = this;

		Vector3 position = ball.rigidbody.position;
		Vector3 velocity = ball.rigidbody.velocity;
		float time = velocity.z > 0f ? (homePosition.z - position.z) / velocity.z : 0f;
		float height = position.y + velocity.y * time + 0.5f * Physics.gravity.y * time * time;
		float offset = position.x + velocity.x * time - homePosition.x;

		isDiving = Mathf.Abs(offset) > reach;
		if (isDiving)
		{
			speed = matchData.gkSpeed;
			targetPosition = homePosition + new Vector3(Mathf.Sign(offset) * Mathf.Min(Mathf.Abs(offset), matchData.gkDiveLength), 0f, 0f);
			if (height > midHeight)
				animator.highDive();
			else if (height > lowHeight)
				animator.midDive();
			else
				animator.lowDive();
		}
		else
		{
			speed = matchData.gkSideSpeed;
			targetPosition = homePosition + new Vector3(offset, 0f, 0f);
			if (height > midHeight)
				animator.highCatch();
			else if (height > lowHeight)
				animator.midCatch();
			else
				animator.lowCatch();
		}
	}

	private void animationEnd(string animationName)
	{
		performTransition(Transition.AnimationEnd);
	}
}
