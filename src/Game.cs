using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start of the "Game" scene: builds the Match of the World Domination level last played (the
/// first by default), dresses the goalkeeper and player, adds a WorldDomGameController and counts
/// the current half's time down while the game is not paused.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game instance;

	// The player's kit while no country is chosen.
	private const string defaultTeamId = "england";

	public GameCamera gameCamera;
	public BallManager ballManager;
	public GoalKeeper goalKeeper;
	public SoccerPlayer player;

	[HideInInspector]
	public GameController gameController;

	private Match match;
	private TeamConfig opponentTeam;
	private bool isPaused;
	private bool isClockRunning;
	private List<SoccerPlayer> defenders = new List<SoccerPlayer>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		MatchData[] matches = MatchesStore.retrieveAllMatches();
		int index = SettingsStore.retrieveSetting<int>(SettingsIds.worldDomLastMatchIndex);
		MatchData matchData = matches[Mathf.Clamp(index, 1, matches.Length) - 1];
		BootsData bootsData = BootsStore.retrieveBootsById(SettingsStore.retrieveSetting<string>(SettingsIds.bootId)) ?? BootsStore.retrieveAllBoots()[0];
		match = new Match(new MatchConfig(matchData, bootsData));

		opponentTeam = TeamsStore.retrieveTeamById(matchData.opponentTeam);
		goalKeeper.init(gameCamera.transform, opponentTeam);
		player.init(TeamsStore.retrieveTeamById(SettingsStore.retrieveSetting<string>(SettingsIds.country)) ?? TeamsStore.retrieveTeamById(defaultTeamId));

		GoalKeeperStateMachine.matchData = matchData;

		// Subscribed before the controller, so the goal is counted before its HUD shows it.
		MessageBus.instance.GamePaused += gamePaused;
		MessageBus.instance.BallInGoal += ballInGoal;

		gameController = gameObject.AddComponent<WorldDomGameController>();
		gameController.init(match, ballManager, this, goalKeeper, player);
		isClockRunning = true;
	}

	void Update()
	{
		if (isPaused || !isClockRunning)
			return;

		match.time -= Time.deltaTime;
		if (match.time <= 0f)
		{
			match.time = 0f;
			isClockRunning = false;
			gameController.endTime();
		}
		else
		{
			gameController.updateGame(match.time);
		}
	}

	private void gamePaused(bool isPause)
	{
		isPaused = isPause;
	}

	private void ballInGoal(Ball ball)
	{
		match.playerNumGoals++;
	}

	/// <summary>
	/// Replaces the defenders with those of the formation, in the opponent's kit, placed from the
	/// camera the half is played from, and returns that camera's position.
	/// </summary>
	public CameraPosition createFormation(int formationId, int cameraId)
	{
		foreach (SoccerPlayer defender in defenders)
			Destroy(defender.gameObject);
		defenders.Clear();

		CameraPosition cameraPosition = FormationsStore.retrieveCameraPosition(cameraId);
		Vector3 ground = new Vector3(cameraPosition.cameraPosition.x, 0f, cameraPosition.cameraPosition.z);
		Quaternion facing = Quaternion.Euler(0f, cameraPosition.cameraAngles.y, 0f);
		foreach (Vector3 offset in FormationsStore.retrieveFormation(formationId))
		{
			SoccerPlayer defender = EntityManager.instance.instantiateDefender();
			defender.init(opponentTeam);
			defender.transform.position = ground + facing * offset;
			defenders.Add(defender);
		}
		return cameraPosition;
	}

	public void resumeGame(float time)
	{
		match.time = time;
		isClockRunning = true;
	}

	public void returnToMainMenu()
	{
		Application.LoadLevel("Menus");
	}
}
