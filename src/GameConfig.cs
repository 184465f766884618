/// <summary>
/// Fixed values of the game modes.
/// </summary>
public static class GameConfig
{
	/// <summary>
	/// Length of one World Domination half in seconds.
	/// </summary>
	public static float worldDomTime = 90f;
}
