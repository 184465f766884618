/// <summary>
/// A national team (Resources/teams.json): names and the kit the keeper and defenders wear.
/// Colours are hex strings; textures are Resources names; defenderShirt is a KitManager code when
/// colourShirt is set.
/// </summary>
public class TeamConfig {
	public string id;
	public string name;
	public string shortName;
	public string hair;
	public string skin;
	public string goalKeeperShirt;
	public string goalKeeperShirtColour;
	public string goalKeeperSocksColour;
	public string goalKeeperShortsColour;
	public bool colourShirt;
	public string defenderShirt;
	public string mainColour;
	public string shirtColour2;
	public string defenderSocksColour;
	public string defenderShortsColour;
}
