/*
 * A state machine for swipe input. init resets the state and swipe history and must run before
 * updateSwipe. updateSwipe drains TouchTracker and hands each batch of touches to the virtual
 * handler for the current state. The handlers are empty here, so any behaviour comes from an
 * override. The protected helpers measure the geometry of screenPoints for those handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeHit {
	protected const int offsetsLength = 4;

	protected BootsData bootsData;

	protected HitState _state;
	public HitState state {
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}

	public enum HitState {
		start,
		backswing,
		track,
		hit,
		miss,
		watch
	}

	protected struct SwipePoint {
		public Vector2 point;
		public float deltaTime;

		public SwipePoint(Vector2 point, float deltaTime) {
			this.point = point;
			this.deltaTime = deltaTime;
		}
	}

	protected List<SwipePoint> screenPoints;
	protected Vector2 ballScreen;
	protected Vector2 currentScreen;

	protected float lastDistanceToBall;

	protected float dpi;
	protected float screenResolutionX;

	protected Ball ball;

	/// <summary>
	/// Initializes a new instance of the <see cref="SwipeHit"/> class.
	/// </summary>
	public SwipeHit() {
	}

	/// <summary>
	/// Starts the state.
	/// </summary>
	protected virtual void startState(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Tracks the backswing.
	/// </summary>
	protected virtual void trackBackswing(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Tracks the shot.
	/// </summary>
	protected virtual void trackShot(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Hits the shot.
	/// </summary>
	protected virtual void hitBall(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Misses the shot.
	/// </summary>
	protected virtual void missBall(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Updates the ball.
	/// </summary>
	protected virtual void updateBall(TouchTrackerTouch[] touches) {
	}

	/// <summary>
	/// Init the specified ball.
	/// </summary>
	/// <param name="ball">Ball.</param>
	public void init(Ball ball) {
		state = HitState.start;
		// Starts far larger than any screen distance, so the first measured distance counts as
		// closer.
		lastDistanceToBall = 9999999f;
		screenPoints = new List<SwipePoint>();
		// Uses half the reported density, or 96 when the platform reports 0; a 320 dpi screen
		// gives 160.
		dpi = (Screen.dpi == 0) ? 96f : Screen.dpi / 2;
		this.ball = ball;
	}

	/// <summary>
	/// Updates the swipe.
	/// </summary>
	public void updateSwipe() {

		TouchTrackerTouch[] touches = TouchTracker.touches;


		// TouchTracker.touches yields batches, possibly empty, and then null once the frame's
		// queued input is used up, so this loop handles every batch for the frame.
		while (touches != null) {
			// A two-finger batch abandons any swipe in progress.
			if (touches.Length == 2 && state != HitState.start) {
				state = HitState.start;
			}

			switch (state) {
			case (HitState.start): {
				startState(touches);
				break;
			}
			case (HitState.backswing): {
				trackBackswing(touches);
				break;
			}
			case (HitState.track): {
				trackShot(touches);
				break;
			}
			case (HitState.hit): {
				hitBall(touches);
				break;
			}
			case (HitState.watch): {
				updateBall(touches);
				break;
			}
			case (HitState.miss): {
				missBall(touches);
				break;
			}
			}

			touches = TouchTracker.touches;
		}
	}

	/// <summary>
	/// Calculates the curve.
	/// </summary>
	protected float calculateCurve() {
		Vector2 startScreenPoint = screenPoints[0].point;
		// Needs at least one recorded point; the result is the largest sideways deviation from the
		// start-to-end chord, divided by the chord's length.
		Vector2 endToStartVector = screenPoints[screenPoints.Count - 1].point - startScreenPoint;
		endToStartVector.Normalize();

		Vector2 dir2 = new Vector2(-endToStartVector.y, endToStartVector.x);
		float minDist2 = 0.0f;
		float maxDist2 = 0.0f;
		foreach (SwipePoint screenPoint in screenPoints) {
			float mag2 = Vector2.Dot(dir2, screenPoint.point - startScreenPoint);
			if (mag2 < minDist2) {
				minDist2 = mag2;
			}
			if (mag2 > maxDist2) {
				maxDist2 = mag2;
			}
		}

		// Keeps the side with the larger deviation and its sign: for start (0,0) and end (10,0), a
		// point at (5,3) with none below gives 3 / 10 = 0.3, and a point at (5,-3) instead gives
		// -0.3.
		if (maxDist2 > -minDist2) {
			return maxDist2 / Vector2.Distance(screenPoints[screenPoints.Count - 1].point, startScreenPoint);
		} else {
			return minDist2 / Vector2.Distance(screenPoints[screenPoints.Count - 1].point, startScreenPoint);
		}
	}

	/// <summary>
	/// Closests the point between.
	/// </summary>
	protected Vector2 closestPointBetween(Vector2 point1, Vector2 point2, Vector2 target) {
		// Equal endpoints would make sqrMagnitude zero and t a division by zero.
		if (point1.Equals(point2)) {
			return point1;
		}

		Vector2 segment = point2 - point1;
		Vector2 vector = target - point1;
		// t is the target's projection along the segment, clamped to its ends: (0,0) to (10,0)
		// with target (4,5) gives t = 0.4 and returns (4,0).
		float t = Vector2.Dot(vector, segment) / segment.sqrMagnitude;
		if (t <= 0) {
			return point1;
		} else if (t >= 1) {
			return point2;
		} else {
			return point1 + segment * t;
		}
	}

}
