using UnityEngine;

/// <summary>
/// Puts the balls on the spot in front of it (the match places it at the camera, turned as the
/// camera) and hands each to the swipe shot, which it updates every frame unless the game is
/// paused. The next ball comes when the last is destroyed.
/// </summary>
public class BallManager : MonoBehaviour
{
	// From the manager to the spot, along its forward axis.
	private const float spotDistance = 5f;

	public GameObject ballPrefab;
	public GameObject goldenBallPrefab;

	private ParameterSwipeHit swipeHit;
	private Ball ball;
	private bool isPaused;

	/// <summary>
	/// Whether a kicked ball is still in play.
	/// </summary>
	public bool hasMoreBalls
	{
		get
		{
			return ball != null && ball.inPlay;
		}
	}

	public void init(BootsData bootsData)
	{
		swipeHit = new ParameterSwipeHit(bootsData);

		MessageBus.instance.GamePaused += gamePaused;
		MessageBus.instance.BallHit += ballHit;
		MessageBus.instance.BallDestroyed += ballDestroyed;

		TouchTracker.startTracking();

		placeBall(ballPrefab);
	}

	public void instantiateGoldenBall()
	{
		if (ball != null && !ball.inPlay)
			Destroy(ball.gameObject);

		placeBall(goldenBallPrefab);
		ball.isGolden = true;
	}

	void Update()
	{
		if (swipeHit != null && !isPaused)
			swipeHit.updateSwipe();
		// A ball not yet kicked goes with the spot when the manager moves (the second half).
		if (ball != null && !ball.inPlay)
			ball.transform.position = spotPosition();
	}

	void OnDestroy()
	{
		if (swipeHit != null)
			TouchTracker.endTracking();
	}

	private void placeBall(GameObject prefab)
	{
		GameObject ballObject = (GameObject)Instantiate(prefab, spotPosition(), Quaternion.identity);
		ball = ballObject.GetComponent<Ball>();
		swipeHit.init(ball);
	}

	private Vector3 spotPosition()
	{
		Vector3 spot = transform.position + transform.forward * spotDistance;
		return new Vector3(spot.x, Ball.radius, spot.z);
	}

	// Touches made while paused are not kept for the shot.
	private void gamePaused(bool isPause)
	{
		isPaused = isPause;
		if (isPause)
			TouchTracker.endTracking();
		else
			TouchTracker.startTracking();
	}

	private void ballHit(BallHitInfo info)
	{
		// The camera looks after the kicked ball and comes back.
		Camera.main.GetComponent<GameCamera>().startPan(info.ball.transform);
	}

	private void ballDestroyed(Ball destroyedBall)
	{
		placeBall(ballPrefab);
	}
}
