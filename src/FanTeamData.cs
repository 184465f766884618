/// <summary>
/// A team of Resources/fanteams; choosing it stores its name.
/// </summary>
public class FanTeamData {
	public string name;
}
