/// <summary>
/// The sounds AudioManager holds, in the order of its clip list.
/// </summary>
public enum AudioIds {
	ballBounce,
	buttonPress,
	dominated,
	crowdBackground,
	crowdBoo,
	crowdGoal,
	crowdGoal2,
	crowdNearMiss,
	crowdSpecial,
	heartbeat,
	ballHitPost,
	ballHitNet,
	ballKick,
	ballAirSwing,
	ballPass,
	ballHitDefender,
	refereeWhistle
}
