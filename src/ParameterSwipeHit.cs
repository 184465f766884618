/*
 * Turns a one-finger swipe across the ball into a kick, then bends the ball's flight from later
 * touches. startState starts tracking only when a single new touch begins below a point offsety
 * above the ball on screen. trackShot records swipe points until the finger reaches the ball's
 * screen height or lifts, then moves to hit and subscribes ballInGoal. hitBall aims from the last
 * two swipe points, rejects off-centre swipes, and applies force and torque from the boots data.
 * updateBall steers curve while curveTimer runs, and ballInGoal returns the state to start.
 */
using UnityEngine;

public class ParameterSwipeHit : SwipeHit
{
	const float TOUCH_POS_ERR = 5f;
	/// <summary>
	/// offsety is a world-space lift above the ball that sets the start threshold; offsetx is a
	/// world-space sideways distance that sizes the accepted horizontal miss.
	/// </summary>
	const float offsety = 0.2f;
	const float offsetx = 0.15f;
	
	/// <summary>
	/// Seconds left in which updateBall applies curve. hitBall sets it from
	/// ConfigurationParameters.curveTime, and updateBall reduces it by fixedDeltaTime on each call.
	/// </summary>
	float curveTimer;
	
	/// <summary>
	/// The screen contact point and the final swipe segment of the last kick, against which later
	/// touches are measured to choose the curve.
	/// </summary>
	Vector2 lastPoint;
	Vector2 lastHitDirection;
	
	/// <summary>
	/// deltax eases toward targetx and is the curve strength applied each update.
	/// </summary>
	float deltax;
	float targetx;
	float deltay;
	float targety;
	
	public ParameterSwipeHit(BootsData bootsData)
	{
		this.bootsData = bootsData;
	}
	
	protected override void startState(TouchTrackerTouch[] touches)
	{
		// Only a fresh single touch with a ball present can start a swipe; any other input leaves
		// the state unchanged.
		if(touches.Length == 1 && touches[0].phase==TouchPhase.Began  && ball!=null){

			Vector3 ballPosition = this.ball.rigidbody.position;
			Vector3 uppedPosition = ballPosition + new Vector3(0f, offsety, 0f);

			Vector3 ballScreenPosition = Camera.main.WorldToScreenPoint( ballPosition );
			Vector3 uppedScreenPosition = Camera.main.WorldToScreenPoint( uppedPosition );

			this.screenPoints.Clear();
			this.ballScreen = new Vector2(ballScreenPosition.x, ballScreenPosition.y);
			this.currentScreen = touches[0].position;
			
			// A touch that starts above the raised point is ignored, so the swipe has to come up
			// from below the ball.
			if(this.currentScreen.y < uppedScreenPosition.y)
			{
				this.lastDistanceToBall = 9999999f;
				this.state = HitState.track;
			}
			else
			{
				this.state = HitState.start;
			}
		}
	}
	
	protected override void trackShot(TouchTrackerTouch[] touches)
	{
		if(touches.Length == 1)
		{
			// A touch that has not moved adds no point, so consecutive recorded points always
			// differ and each segment has a direction.
			if(touches[0].position!=this.currentScreen)
			{			
				this.currentScreen = touches[0].position;
				this.screenPoints.Add( new SwipePoint(this.currentScreen, touches[0].deltaTime));

				Vector3 ballScreenPosition = Camera.main.WorldToScreenPoint( this.ball.transform.position );
				this.ballScreen = new Vector2(ballScreenPosition.x, ballScreenPosition.y);
				
				// At least two points are needed so hitBall has a segment. Removing the handler
				// before adding it keeps exactly one ballInGoal subscription when hit is entered
				// more than once.
				if(this.currentScreen.y >= ballScreen.y && this.screenPoints.Count > 1) {
					this.state = HitState.hit;
					MessageBus.instance.BallInGoal -= ballInGoal;
					MessageBus.instance.BallInGoal += ballInGoal;
				}
			}
		}
		else if(this.screenPoints.Count > 1)
		{
			this.state = HitState.hit;
			MessageBus.instance.BallInGoal -= ballInGoal;
			MessageBus.instance.BallInGoal += ballInGoal;
		}
		else
		{
			this.state = HitState.start;
		}
	}

	protected override void hitBall (TouchTrackerTouch[] touches)
	{
		if(this.ball == null) {
			return;
		}
		
		float naturalness = 1f;
		float power = 1f;
		float spin = 0f;
		float speedFactor = 1f;
		
		int spCount = this.screenPoints.Count;
		
		// With fewer than two points there is no segment, so the method returns and the state
		// stays hit.
		if(spCount < 2) {
			return;
		}

		Vector3 ballScreenPosition = Camera.main.WorldToScreenPoint( this.ball.transform.position );
		this.ballScreen = new Vector2(ballScreenPosition.x, ballScreenPosition.y);

		Vector2 receivedPoint = closestPointBetween(this.screenPoints[spCount-2].point, this.screenPoints[spCount-1].point, this.ballScreen);
		float swipeDeltaTime = this.screenPoints[spCount-1].deltaTime;
		
		Vector2 swipeDirection = this.screenPoints[spCount-1].point-this.screenPoints[spCount-2].point;

		//Check if swipe is valid
		float distanceToBallScreen = Mathf.Abs(receivedPoint.x - ballScreen.x);
		// The horizontal miss is measured as a fraction of screen width, so the check does not
		// depend on resolution.
		float distanceToBallScreenScaled = distanceToBallScreen / Screen.width;	
		
		// Swipe length in screen heights divided by the last point's deltaTime gives a speed. For
		// example, 0.3 of the height in 0.05 s gives 6.
		float swipeDistance = swipeDirection.magnitude/Screen.height;
		float realSwipeDuration = swipeDistance/swipeDeltaTime;

		Vector3 ballRightPosition = this.ball.transform.position + Camera.main.transform.right.normalized*offsetx;
		Vector3 ballRightScreenPosition = Camera.main.WorldToScreenPoint(ballRightPosition);
		
		// Projects offsetx at the ball's depth to pixels, then scales by 2 × 2.5 / width. If
		// offsetx spans 20 px on a 1000 px screen, the limit is 0.1, which allows a 100 px miss.
		float maxAcceptedOffset = Mathf.Abs(this.ballScreen.x - ballRightScreenPosition.x)*2f/Screen.width*2.5f;
		
		if(distanceToBallScreenScaled > maxAcceptedOffset) {
			this.state = HitState.start;
			AudioManager.instance.play(AudioIds.ballAirSwing);
			AudioManager.instance.play(AudioIds.crowdBoo);
			return;
		}

		
		// On non-tablet screens the speed is reduced by a quarter before the global factor and the
		// clamp to the configured minimum and maximum.
		if(!Dimensions.isTablet){
			realSwipeDuration *= 0.75f;
		}
		
		realSwipeDuration *= ConfigurationParameters.swipeSpeedFactor;
		realSwipeDuration = Mathf.Clamp(realSwipeDuration, ConfigurationParameters.swipeMinSpeed, ConfigurationParameters.swipeMaxSpeed);

		speedFactor = realSwipeDuration;

		float loftCurve = calculateCurve(); 
		loftCurve *= 10.0f;
			
		spin += loftCurve;
		power *= (1.0f+loftCurve);
			
		// Casts the start and end of the last segment, both shifted to the contact point, onto the
		// ground plane y=0. Their difference gives the kick heading in world space.
		Ray ray2 = Camera.main.ScreenPointToRay(receivedPoint-swipeDirection);
		Ray ray3 = Camera.main.ScreenPointToRay(receivedPoint);
		Plane ground = new Plane(Vector3.up, Vector3.zero);
		float distanceToPlane2;
		ground.Raycast(ray2, out distanceToPlane2);
		float distanceToPlane3;
		ground.Raycast(ray3, out distanceToPlane3);
		
		Vector3 p2 = ray2.GetPoint(distanceToPlane2);
		Vector3 p3 = ray3.GetPoint(distanceToPlane3);

		Vector3 dir = p3-p2;

		// Forces the heading toward +z, so a swipe drawn backwards still kicks forward.
		if(dir.z < 0f) {
			dir = new Vector3(dir.x, dir.y, -dir.z);
		}

		// Flattened before normalising so that setting y to tan(loft) afterwards gives an
		// elevation of loft radians. A loft of 0.35 gives y of about 0.365.
		dir.y = 0;

		dir.Normalize();

		StickUtil.debugDrawPlane(this.ball.rigidbody.position, Vector3.up);

		Debug.DrawRay(ray2.origin, ray2.direction*50f, Color.red, 1.25f);
		Debug.DrawRay(ray3.origin, ray3.direction*50f, Color.red, 1.25f);
		Debug.DrawRay(p2, dir*50f, Color.green, 1.25f);

		float angle = bootsData.loft;

		// torque is horizontal and perpendicular to the heading; axis is perpendicular to both.
		// RotateTowards then tilts torque toward axis by 0.4π × spin radians.
		Vector3 torque = Vector3.Cross(dir, Vector3.up);
		Vector3 axis = Vector3.Cross(torque, dir);

		dir.y = (float)System.Math.Tan(angle);
		dir.Normalize();

		torque = Vector3.RotateTowards(torque, axis, Mathf.PI*0.4f*spin, 1.0f);
		torque *= power;

		float force = speedFactor*bootsData.power;

		

		this.ball.addForceAndTorque(dir, torque, force);
		this.ball.shoot();
		
		
		this.state = HitState.watch;
		
		BallHitInfo info = new BallHitInfo();
		info.hitPosition = this.ball.transform.position;
		info.hitDirection = dir;
		info.swipeSpeed = realSwipeDuration;
		info.hitPower = force;
		info.ballOffset = distanceToBallScreenScaled;
		info.ball = this.ball;
		MessageBus.instance.dispatchBallHit(info);
		
		// Resets the curve window, stores the reference point and direction, and zeroes the curve
		// so a new kick starts straight.
		curveTimer = ConfigurationParameters.curveTime;
		
		lastPoint = receivedPoint;
		lastHitDirection = swipeDirection;
		deltax = 0f;
		targetx = 0f;
	}
	
	/// <summary>
	/// Maps a pixel to display units centred on the screen. A point on the right edge gives fx = 1
	/// and dx = displayWidth / 2.
	/// </summary>
	private Vector2 calculatePoint(Vector2 point)
	{
		float hWidth = Screen.width*0.5f;
		float hHeight = Screen.height*0.5f;

		float fx = (point.x-hWidth)/hWidth;
		float fy = (point.y-hHeight)/hHeight;

		float dx = fx*Dimensions.displayWidth*0.5f;
		float dy = fy*Dimensions.displayHeight*0.5f;

		return new Vector2(dx, dy);
	}
	
	/// <summary>
	/// After a miss, the controller waits until every finger is lifted before a new swipe can
	/// start.
	/// </summary>
	protected override void missBall(TouchTrackerTouch[] touches)
	{
		if(touches.Length == 0)
		{
			this.state = HitState.start;
		}
	}
	
	/// <summary>
	/// The handler removes itself, so each subscription handles one goal.
	/// </summary>
	private void ballInGoal(Ball b){
		MessageBus.instance.BallInGoal -= ballInGoal;
		this.state = HitState.start;
	}
	
	protected override void updateBall(TouchTrackerTouch[] touches)
	{
		if(this.ball != null)
		{
			// Touches change the target only while more than 0.5 s of the window remains. Each
			// touch overwrites targetx, so the last touch in the array wins. The angle is clamped
			// to a magnitude of 115.
			if(this.curveTimer > 0.5f)
			{
				Vector2 p = lastPoint;
				float angle;
				
				for(int i = 0; i < touches.Length; i++)
				{
					p = touches[i].position;
					
					Vector2 v1 = lastHitDirection;
					Vector2 v2 = p-lastPoint;
					
					angle = StickMath.signedAngle(v1, v2);
					
					if(Mathf.Abs(angle) > 115f)
					{
						angle = Mathf.Sign(angle)*115f;
					}
					
					targetx = angle*bootsData.curve;
				}
			}
			
			if(this.curveTimer > 0f)
			{
				float dcurve = 50f;
				
				float ddx = targetx-deltax;
				// deltax closes a share of the gap equal to curveSpeed × fixedDeltaTime on each
				// call. With target 20, curveSpeed 5 and dt 0.02, the first step is 2. The result
				// is then clamped to ±50.
				if(Mathf.Abs(targetx-deltax) > 0.05f)
				{
					deltax += ddx*bootsData.curveSpeed*Time.fixedDeltaTime;
				}
				
				if(Mathf.Abs(deltax) > dcurve)
				{
					float sign = Mathf.Sign(deltax);
					deltax = dcurve*sign;
				}

				// Pushes sideways, perpendicular to velocity and up, and adds a vertical push of a
				// tenth of deltax whose direction follows the sign of deltax.
				Vector3 curveDirection = Vector3.Cross(Vector3.up, this.ball.rigidbody.velocity).normalized;

				this.ball.updateCurve( curveDirection*deltax*Time.fixedDeltaTime );
				this.ball.updateCurve( Vector3.down*deltax*0.1f*Time.fixedDeltaTime );
				
				curveTimer -= Time.fixedDeltaTime;
			}
		}
	}
}
