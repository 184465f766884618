/// <summary>
/// A fan team; colours are hex strings.
/// </summary>
public class FanTeam {
	public int id;
	public string name;
	public string primaryColour;
	public string secondaryColour;
	public string menuSkinColour;
	public string shirtPattern;
}
