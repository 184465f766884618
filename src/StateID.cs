/// <summary>
/// The goalkeeper's states (GoalKeeperStateMachine).
/// </summary>
public enum StateID
{
	Idle,
	React,
	StandUp
}
