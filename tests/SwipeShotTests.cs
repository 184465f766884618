/*
 * Plays penalty shots in the Game scene through EngineHost and checks the outcome through the
 * events the MessageBus raises, the keeper's position and animator state, the camera and the
 * sounds. pitch builds the scene and sets the keeper's match data on a static field, and balls
 * adds the ball manager on top. swipeToward turns a ground target into screen points that cross
 * the ball. listen records each event as a word, so a test can compare the whole order of outcomes
 * as one list, while the Swipe subclass opens two geometry helpers of SwipeHit to direct checks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SwipeShotTests {
	/// <summary>
	/// Five units behind the spot and 1.4 up. Every swipe is projected through this camera, so
	/// moving it changes all the screen points.
	/// </summary>
	static readonly Vector3 cameraPosition = new Vector3(0f, 1.4f, -25f);
	/// <summary>
	/// The spot lies 20 units before the goal line at z 0, with the ball resting on the ground.
	/// </summary>
	static readonly Vector3 spot = new Vector3(0f, Ball.radius, -20f);
	static readonly Vector3 keeperPosition = new Vector3(0f, 0f, -0.5f);

	// The Game scene's pitch as the match sets it up: the camera flown in, the keeper on his line.
	static GoalKeeper pitch(float gkDiveLength) {
		EngineHost.reset();
		GameScene.build();
		// gkDiveLength is the value the tests change. With 0.5, a shot at x 2.5 beats a keeper who
		// ends at x 0.5; with 2, he ends at x 2 and saves it.
		GoalKeeperStateMachine.matchData = new MatchData { gkSpeed = 4f, gkSideSpeed = 2f, gkDiveLength = gkDiveLength };
		GameCamera camera = Camera.main.GetComponent<GameCamera>();
		camera.startCamera(cameraPosition, Quaternion.identity);
		GoalKeeper keeper = GameObject.Find("GoalKeeper").GetComponent<GoalKeeper>();
		keeper.init(camera.transform, TeamsStore.retrieveTeamById("brazil"));
		keeper.setGKPosition(cameraPosition, keeperPosition);
		EngineHost.run(3f);
		return keeper;
	}

	// ... and the first ball on the spot.
	static BallManager balls(float gkDiveLength) {
		pitch(gkDiveLength);
		BallManager balls = GameObject.Find("BallManager").GetComponent<BallManager>();
		balls.transform.position = cameraPosition;
		balls.init(BootsStore.retrieveBootsById("classic"));
		EngineHost.step();
		return balls;
	}

	// A swipe up through the ball toward target on the ground, step pixels a frame, then on by the points of after.
	static Vector2[] swipeToward(Vector3 target, float step, float aside = 0f, params Vector2[] after) {
		// Both points are taken on the ground, one below the spot and one a unit toward the
		// target, so u is the shot's screen direction scaled to step pixels.
		Vector2 ball = Camera.main.WorldToScreenPoint(new Vector3(spot.x, 0f, spot.z));
		Vector2 ahead = Camera.main.WorldToScreenPoint(new Vector3(spot.x, 0f, spot.z) + new Vector3(target.x - spot.x, 0f, target.z - spot.z).normalized);
		Vector2 u = (ahead - ball).normalized * step;
		var points = new List<Vector2>();
		// Four points, at -2, -1, 0 and 1 steps from the ball, put the ball third in the path;
		// with step 100 and an upward direction they run from 200 below it to 100 above. aside
		// shifts them all sideways, and 310 makes the swipe miss the ball.
		for (int i = -2; i <= 1; i++)
			points.Add(ball + u * i + new Vector2(aside, 0f));
		// Each after point is an offset from the fourth point, not from the point before it.
		foreach (Vector2 p in after)
			points.Add(points[3] + p);
		return points.ToArray();
	}

	static List<string> listen() {
		var log = new List<string>();
		MessageBus.instance.BallHit += i => log.Add("hit");
		MessageBus.instance.BallInGoal += b => log.Add(b.isGolden ? "golden goal" : "goal");
		MessageBus.instance.BallHitGoalPost += p => log.Add("post");
		MessageBus.instance.BallHitGoalCrossBar += p => log.Add("crossbar");
		MessageBus.instance.BallCloseToPost += p => log.Add("close");
		// Misses are told apart by their screen x against half the screen width.
		MessageBus.instance.BallMissedGoalPost += p => log.Add(p.x > Screen.width / 2 ? "wide right" : "wide left");
		MessageBus.instance.BallDestroyed += b => log.Add("destroyed");
		return log;
	}

	static bool playing(string clip) {
		// Matches by clip name, so any source playing that clip counts.
		return System.Array.Exists(GameObject.Find("AudioManager").GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == clip);
	}

	[Fact]
	public void aSwipeScoresPastAKeeperWhoCannotReach() {
		BallManager manager = balls(0.5f);
		GoalKeeper keeper = GameObject.Find("GoalKeeper").GetComponent<GoalKeeper>();
		// Makes the current ball golden, so the goal is logged as a golden goal and the manager
		// has no balls left afterward.
		manager.instantiateGoldenBall();
		List<string> log = listen();
		BallHitInfo hit = null;
		MessageBus.instance.BallHit += i => hit = i;

		Quaternion view = Camera.main.transform.rotation;
		EngineHost.swipe(swipeToward(new Vector3(2.5f, 0f, 0f), 100f));
		EngineHost.step();
		Assert.True(manager.hasMoreBalls && playing("ballKick"));
		Assert.InRange(hit.hitPower, ConfigurationParameters.swipeMinSpeed, ConfigurationParameters.swipeMaxSpeed);
		// The shot leaves at 0.3 radians above the ground plane, the angle of the y part against
		// the length of the x and z parts.
		Assert.Equal(0.3f, Mathf.Atan2(hit.hitDirection.y, new Vector2(hit.hitDirection.x, hit.hitDirection.z).magnitude), 3);
		EngineHost.run(0.5f);
		// The camera turns away during the flight and is back on its view by 1.5 seconds.
		Assert.True(Camera.main.transform.rotation != view);
		EngineHost.run(1f);
		Assert.Equal(0.5f, keeper.transform.position.x, 3);
		Assert.True(Camera.main.transform.rotation == view);
		EngineHost.run(2f);

		Assert.Equal(new[] { "hit", "golden goal", "destroyed" }, log);
		Assert.False(manager.hasMoreBalls);
		Ball next = GameObject.Find("Ball(Clone)").GetComponent<Ball>();
		Assert.False(next.isGolden);
		// A new plain ball waits on the spot.
		Assert.Equal(0f, (spot - next.transform.position).magnitude, 3);
	}

	[Fact]
	public void theKeeperSavesWhatHeReaches() {
		balls(2f);
		GoalKeeper keeper = GameObject.Find("GoalKeeper").GetComponent<GoalKeeper>();
		List<string> log = listen();

		EngineHost.swipe(swipeToward(new Vector3(2.5f, 0f, 0f), 100f));
		EngineHost.run(1.2f);
		Assert.Equal(2f, keeper.transform.position.x, 3);
		// He is still in the stand-up clip 1.2 seconds in, and by about four seconds he is idle
		// back at his start position.
		Assert.True(keeper.animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StandUp_Anim"));
		EngineHost.run(3f);

		Assert.Equal(new[] { "hit", "destroyed" }, log);
		Assert.True(keeper.animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle_Anim"));
		Assert.Equal(keeperPosition, keeper.transform.position);
		// init with the team sets the keeper's shirt colour, expected here as 00A859.
		Assert.Equal(StickUtil.hexToColor("00A859"), keeper.GetComponent<PlayerBuilder>().shirtMaterial.GetColor("_Color"));
	}

	[Fact]
	public void wideAndHighShotsAirSwingsAndPausedSwipes() {
		balls(2f);
		List<string> log = listen();

		// While the game is paused, the keeper's animator speed is 0 and the swipe raises no
		// event.
		MessageBus.instance.dispatchGamePaused(true);
		EngineHost.swipe(swipeToward(new Vector3(0f, 0f, 0f), 100f));
		Assert.Equal(0f, GameObject.Find("GoalKeeper/Model").GetComponent<Animator>().speed);
		MessageBus.instance.dispatchGamePaused(false);
		// Shifted by 310 pixels, the swipe passes beside the ball: no event is raised, but the air
		// swing and a crowd boo play.
		EngineHost.swipe(swipeToward(new Vector3(0f, 0f, 0f), 100f, 310f));
		EngineHost.step();
		Assert.Empty(log);
		Assert.True(playing("ballAirSwing") && playing("crowdBoo"));

		// A target at x 7 goes wide to the right.
		EngineHost.swipe(swipeToward(new Vector3(7f, 0f, 0f), 100f));
		EngineHost.run(4f);
		// A full-power swipe with the default boots goes over the bar.
		EngineHost.swipe(swipeToward(Vector3.zero, 300f));
		EngineHost.run(4f);
		// The shot over the bar is reported as close, not as a crossbar hit.
		Assert.Equal(new[] { "hit", "wide right", "destroyed", "hit", "close", "destroyed" }, log);
	}

	[Fact]
	public void theFingerAfterTheKickBendsTheFlight() {
		balls(0f);
		Ball ball = GameObject.Find("Ball(Clone)").GetComponent<Ball>();
		List<string> log = listen();

		// After the fourth point, the finger runs on right and up by 60, 120 and 180 pixels and
		// holds at the last. This bends the ball to between 1 and 3.5 in x, and it still scores.
		EngineHost.swipe(swipeToward(new Vector3(0f, 0f, 0f), 100f, 0f, new Vector2(60, 20), new Vector2(120, 40), new Vector2(180, 60), new Vector2(180, 60)));
		EngineHost.run(1f);

		Assert.InRange(ball.transform.position.x, 1f, 3.5f);
		Assert.Equal(new[] { "hit", "goal" }, log);
		// The next plain swipe flies straight.
		EngineHost.run(2f);
		ball = GameObject.Find("Ball(Clone)").GetComponent<Ball>();
		EngineHost.swipe(swipeToward(Vector3.zero, 100f));
		EngineHost.run(1f);
		// The ball ends within 0.1 of the centre, so the bend from the last shot is not carried
		// over.
		Assert.Equal(0f, ball.transform.position.x, 1);
	}

	// A ball put just short of the goal line, flying at it to cross at (x, y).
	static void shootAt(float x, float y) {
		GameObject prefab = GameObject.Find("BallManager").GetComponent<BallManager>().ballPrefab;
		// Each shot runs for 0.2 seconds, so it reaches the line before the next one is placed.
		Ball ball = ((GameObject)Object.Instantiate(prefab, new Vector3(x, y, -1f), Quaternion.identity)).GetComponent<Ball>();
		ball.addForceAndTorque(Vector3.forward, Vector3.zero, 20f);
		ball.shoot();
		EngineHost.run(0.2f);
	}

	[Fact]
	public void whereTheBallCrossesTheLineDecidesTheOutcome() {
		pitch(0f);
		List<string> log = listen();
		// The log matches the shots in order: x -3.7 hits the post and height 2.5 the crossbar. x
		// 4.3 and height 2.8 pass close, height 4.5 left of centre counts as wide left, and x 0.6
		// scores.
		shootAt(-3.7f, 1f);
		shootAt(1f, 2.5f);
		shootAt(4.3f, 1f);
		shootAt(-1f, 2.8f);
		shootAt(-1f, 4.5f);
		shootAt(0.6f, 1f);
		// A trigger in the path of the last shot keeps it from raising any outcome, so only its
		// destroyed event remains, and seven destroyed events follow the six outcomes.
		SoccerPlayer defender = new GameObject("Defender").AddComponent<SoccerPlayer>();
		defender.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		defender.transform.position = new Vector3(3f, 1f, -0.5f);
		shootAt(3f, 1f);
		EngineHost.run(2f);

		Assert.Equal(new[] { "post", "crossbar", "close", "close", "wide left", "goal", "destroyed", "destroyed", "destroyed", "destroyed", "destroyed", "destroyed", "destroyed" }, log);
	}

	/// <summary>
	/// Builds a swipe from bare points, each at time 0, and exposes the protected curve and
	/// closest-point helpers.
	/// </summary>
	class Swipe : SwipeHit {
		public Swipe(params Vector2[] points) {
			init(null);
			foreach (Vector2 p in points)
				screenPoints.Add(new SwipePoint(p, 0f));
		}
		public float curve { get { return calculateCurve(); } }
		public Vector2 closest(Vector2 a, Vector2 b, Vector2 target) { return closestPointBetween(a, b, target); }
	}

	[Fact]
	public void aSwipeBowedLeftCurvesOneWayAndBowedRightTheOther() {
		Assert.Equal(0.2f, new Swipe(new Vector2(0, 0), new Vector2(-20, 50), new Vector2(0, 100)).curve, 4);
		Assert.Equal(-0.2f, new Swipe(new Vector2(0, 0), new Vector2(20, 50), new Vector2(0, 100)).curve, 4);
		Assert.Equal(0f, new Swipe(new Vector2(0, 0), new Vector2(0, 50), new Vector2(0, 100)).curve, 4);
	}

	[Fact]
	public void theClosestPointIsClampedToTheSegment() {
		Swipe swipe = new Swipe();
		Vector2 a = new Vector2(0, 0), b = new Vector2(100, 0);
		Assert.Equal(a, swipe.closest(a, b, new Vector2(-50, 30)));
		Assert.Equal(b, swipe.closest(a, b, new Vector2(150, 30)));
		Assert.Equal(new Vector2(40, 0), swipe.closest(a, b, new Vector2(40, 30)));
		// When both ends are the same point, that point is returned.
		Assert.Equal(a, swipe.closest(a, a, new Vector2(40, 30)));
	}

	[Fact]
	public void theKeeperCatchesWithinReachAndDivesBeyondLowMidOrHigh() {
		GoalKeeper keeper = pitch(2f);
		Animator animator = keeper.animator.GetComponent<Animator>();
		GameObject prefab = GameObject.Find("BallManager").GetComponent<BallManager>().ballPrefab;
		// Small x values at low, mid and high crossing heights give a catch, and x values from 2
		// outward give a dive at the same three heights.
		var cases = new (float x, float y, string clip)[] {
			(0.3f, 0.3f, "LowCatch_Anim"), (-0.8f, 1.2f, "MidCatch_Anim"), (0f, 2f, "HighCatch_Anim"),
			(2f, 0.5f, "LowDive_Anim"), (-2.5f, 1f, "MidDive_Anim"), (3f, 2.2f, "HighDive_Anim") };
		foreach (var c in cases) {
			keeper.setGKPosition(cameraPosition, keeperPosition);
			Ball ball = ((GameObject)Object.Instantiate(prefab, spot, Quaternion.identity)).GetComponent<Ball>();
			// One second to the keeper's line.
			ball.rigidbody.velocity = new Vector3(c.x, c.y - spot.y - Physics.gravity.y / 2, keeperPosition.z - spot.z);
			MessageBus.instance.dispatchBallHit(new BallHitInfo { ball = ball });
			// The state is read right after the hit event, with no frame run, so the keeper has
			// only the launch velocity to pick his clip from.
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(c.clip), c.clip);
		}
	}

	[Fact]
	public void theKeeperHoldsHisStepWhileTheBallIsInTheAir() {
		pitch(2f);
		List<string> log = listen();
		GameObject prefab = GameObject.Find("BallManager").GetComponent<BallManager>().ballPrefab;
		Ball ball = ((GameObject)Object.Instantiate(prefab, spot, Quaternion.identity)).GetComponent<Ball>();
		// 1.5 s to the line: read at x 0.8, then bending on to cross at 1.3, after his catch clip ends.
		ball.rigidbody.velocity = new Vector3(0.8f / 1.5f, (1f - spot.y) / 1.5f - Physics.gravity.y * 0.75f, 20f / 1.5f);
		ball.shoot();
		MessageBus.instance.dispatchBallHit(new BallHitInfo { ball = ball });
		// Added after the hit is dispatched, so the keeper reads the earlier velocity.
		ball.rigidbody.velocity += new Vector3(0.5f / 1.5f, 0f, 0f);
		EngineHost.run(2f);
		// Two seconds pass without a goal event.
		Assert.Equal(new[] { "hit" }, log);
	}

	[Fact]
	public void theCameraEasesInAndArrivesOnce() {
		pitch(0f);
		GameCamera camera = Camera.main.GetComponent<GameCamera>();
		Vector3 start = cameraPosition + new Vector3(0f, 64f, 0f);
		camera.transform.position = start;
		int completed = 0;
		camera.onComplete += () => completed++;
		// 64 units: half a unit of progress a second, eased quadratically.
		camera.startCamera(cameraPosition, Quaternion.identity);
		EngineHost.run(0.5f);
		// Progress runs at half the elapsed time: 0.25 at 0.5 s, eased to 2 · 0.25² = 0.125, and
		// 0.75 at 1.5 s, eased to 1 - 2 · 0.25² = 0.875.
		Assert.Equal(0f, (camera.transform.position - Vector3.Slerp(start, cameraPosition, 0.125f)).magnitude, 3);
		EngineHost.run(1f);
		Assert.Equal(0f, (camera.transform.position - Vector3.Slerp(start, cameraPosition, 0.875f)).magnitude, 3);
		Assert.Equal(0, completed);
		// By 2.1 seconds the camera has arrived exactly, and onComplete has been raised only once.
		EngineHost.run(0.6f);
		Assert.Equal(cameraPosition, camera.transform.position);
		Assert.True(camera.transform.rotation == Quaternion.identity);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void thePlayerRunsAndTheCameraOrbitsHim() {
		pitch(0f);
		GameCamera camera = Camera.main.GetComponent<GameCamera>();
		SoccerPlayer player = GameObject.Find("Player").GetComponent<SoccerPlayer>();
		player.init(TeamsStore.retrieveTeamById("brazil"));
		bool ran = false, orbiting = false;
		player.onRunEnded += () => ran = true;
		camera.onWinAnimationEnd += () => orbiting = true;
		player.setPosition(Vector3.zero);
		player.playWinAnimation();
		camera.startWinAnimation(player.transform);
		EngineHost.run(1.2f);
		// Neither the run nor the orbit has ended by 1.2 seconds, and both have by 1.5.
		Assert.False(ran || orbiting);
		EngineHost.run(0.3f);

		Assert.True(ran && orbiting);
		Assert.True(player.GetComponentInChildren<Animator>().GetBool("HasToJump"));
		// The camera ends up under an object that is itself a child of the player, so it orbits
		// with him.
		Assert.Equal(player.transform, camera.transform.parent.parent);
	}
}
