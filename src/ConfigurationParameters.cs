/// <summary>
/// Tuning of the swipe shot (ParameterSwipeHit): the swipe's speed in screen heights a second
/// times swipeSpeedFactor, clamped to swipeMinSpeed..swipeMaxSpeed, is the kick's speed in metres
/// a second before the boots' power; curveTime is how long after the kick the finger still bends
/// the flight.
/// </summary>
public class ConfigurationParameters
{
	public static float swipeSpeedFactor = 10f;
	public static float swipeMinSpeed = 12f;
	public static float swipeMaxSpeed = 25f;
	public static float curveTime = 1f;
}
