/*
 * Carries pause, ball-hit, ball-destroyed, ball-in-goal and goal-frame events from whoever raises
 * them to listeners subscribed on the shared instance. Each dispatch method raises its event only
 * when it has a listener, so raising with none does nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's events. One bus a scene, made on first use, so a reloaded scene starts with no
/// listeners left over from the last one.
/// </summary>
public class MessageBus : MonoBehaviour
{
	private static MessageBus _instance;

	public event Action<bool> GamePaused;
	public event Action<BallHitInfo> BallHit;
	public event Action<Ball> BallDestroyed;
	public event Action<Ball> BallInGoal;
	public event Action<Vector2> BallHitGoalPost;
	public event Action<Vector2> BallHitGoalCrossBar;
	public event Action<Vector2> BallCloseToPost;
	public event Action<Vector2> BallMissedGoalPost;

	public static MessageBus instance
	{
		get
		{
			// Under Unity's object equality a destroyed bus compares equal to null, so once a
			// scene unload destroys the bus, the next access creates a fresh GameObject.
			if (_instance == null)
			{
				_instance = new GameObject("MessageBus").AddComponent<MessageBus>();
			}
			return _instance;
		}
	}

	public void dispatchGamePaused(bool isPaused)
	{
		if (GamePaused != null)
			GamePaused(isPaused);
	}

	public void dispatchBallHit(BallHitInfo info)
	{
		if (BallHit != null)
			BallHit(info);
	}

	public void dispatchBallDestroyed(Ball ball)
	{
		if (BallDestroyed != null)
			BallDestroyed(ball);
	}

	public void dispatchBallInGoal(Ball ball)
	{
		if (BallInGoal != null)
			BallInGoal(ball);
	}

	/// <summary>
	/// The post, crossbar, close-to-post and missed-post events carry a screen position rather than
	/// the Ball.
	/// </summary>
	public void dispatchBallHitGoalPost(Vector2 screenPosition)
	{
		if (BallHitGoalPost != null)
			BallHitGoalPost(screenPosition);
	}

	public void dispatchBallHitGoalCrossBar(Vector2 screenPosition)
	{
		if (BallHitGoalCrossBar != null)
			BallHitGoalCrossBar(screenPosition);
	}

	public void dispatchBallCloseToPost(Vector2 screenPosition)
	{
		if (BallCloseToPost != null)
			BallCloseToPost(screenPosition);
	}

	public void dispatchBallMissedGoalPost(Vector2 screenPosition)
	{
		if (BallMissedGoalPost != null)
			BallMissedGoalPost(screenPosition);
	}
}
