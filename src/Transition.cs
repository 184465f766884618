/// <summary>
/// What moves the goalkeeper from one state to the next (GoalKeeperStateMachine).
/// </summary>
public enum Transition
{
	BallHit,
	AnimationEnd
}
