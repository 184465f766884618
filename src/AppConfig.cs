/// <summary>
/// The build's version and the addresses the app opens or talks to.
/// </summary>
public static class AppConfig {

	public const string version = "1.0";
	public const int buildNumber = 1;

	public const string supportUrl = "https://www.example.com/support";
	public const string moreGamesUrl = "https://www.example.com/games";

	/// <summary>
	/// The game server's address; the host program or a test points it at this machine. Unset,
	/// every request fails.
	/// </summary>
	public static string serverUrl;
}
