using UnityEngine;

/// <summary>
/// The pitch of the "Game" scene, built as its scene file holds it: the camera high above the
/// pitch, the goal (its line on z = 0, centred on x = 0) with the trigger over its bar, the
/// goalkeeper, the ball manager with its ball prefabs, the player and the AudioManager. The
/// touch-tracker plug-in is registered for the swipes.
/// </summary>
public static class GameScene {

	public static void build() {
		AndroidTouchTrackerHandler.register();
		EngineHost.build<AudioManager>("AudioManager");

		GameCamera gameCamera = EngineHost.build<GameCamera>("Main Camera");
		gameCamera.gameObject.AddComponent<Camera>();
		gameCamera.transform.position = new Vector3(0f, 30f, -60f);
		gameCamera.transform.rotation = Quaternion.Euler(25f, 0f, 0f);

		Transform goal = new GameObject("Goal").transform;
		part(goal, "LeftPost", new Vector3(-Ball.goalHalfWidth, Ball.goalHeight / 2, 0f));
		part(goal, "RightPost", new Vector3(Ball.goalHalfWidth, Ball.goalHeight / 2, 0f));
		part(goal, "Crossbar", new Vector3(0f, Ball.goalHeight, 0f));
		// Just over the bar, in front of the line: a ball that passes it skims the bar.
		BoxCollider overBar = part(goal, "OverTheCrossbar", new Vector3(0f, 3.37f, -0.75f)).gameObject.AddComponent<BoxCollider>();
		overBar.isTrigger = true;
		overBar.size = new Vector3(Ball.goalHalfWidth * 2 + 0.4f, 1.3f, 1.5f);
		overBar.gameObject.AddComponent<OverTheCrossbarTrigger>();

		PlayerBuilder keeperKit = EngineHost.build<PlayerBuilder>("GoalKeeper");
		GoalKeeper goalKeeper = keeperKit.gameObject.AddComponent<GoalKeeper>();
		goalKeeper.goalKeeperModel = animated(keeperKit.transform).transform;
		goalKeeper.goalKeeperModel.gameObject.AddComponent<GoalKeeperAnimator>();

		BallManager ballManager = EngineHost.build<BallManager>("BallManager");
		ballManager.ballPrefab = ball(ballManager.ballPrefab, "Ball");
		ballManager.goldenBallPrefab = ball(ballManager.goldenBallPrefab, "GoldenBall");

		soccerPlayer(EngineHost.build<PlayerBuilder>("Player"));
	}

	/// <summary>
	/// A player in his kit: his animator, SoccerPlayer and his animated model.
	/// </summary>
	public static SoccerPlayer soccerPlayer(PlayerBuilder kit) {
		kit.gameObject.AddComponent<SoccerPlayerAnimator>();
		SoccerPlayer player = kit.gameObject.AddComponent<SoccerPlayer>();
		animated(kit.transform);
		return player;
	}

	private static Transform part(Transform parent, string name, Vector3 position) {
		Transform part = new GameObject(name).transform;
		part.parent = parent;
		part.position = position;
		return part;
	}

	// The model: its Animator, and the handler of its clips' ends.
	private static GameObject animated(Transform parent) {
		GameObject model = part(parent, "Model", parent.position).gameObject;
		model.AddComponent<Animator>();
		model.AddComponent<AnimationHandler>();
		return model;
	}

	// In place of the child that the build put in the prefab field: the ball prefab, out of the scene.
	private static GameObject ball(GameObject child, string name) {
		Object.Destroy(child);
		Ball ball = EngineHost.prefab<Ball>(name);
		ball.gameObject.AddComponent<Rigidbody>();
		ball.gameObject.AddComponent<SphereCollider>().radius = Ball.radius;
		return ball.gameObject;
	}
}
