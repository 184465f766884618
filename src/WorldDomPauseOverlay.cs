using UnityEngine;

/// <summary>
/// Opened by the HUD's pause button: the score, resume, restart, and how-to, which asks the game
/// controller to show the how-to overlay after the current ball and resumes.
/// </summary>
public class WorldDomPauseOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh scoreText;
	public Button resumeButton;
	public Button restartButton;
	public Button howToButton;

	public System.Action onRestart;
	public System.Action onResume;

	private Game game;

	public void init(Game game, int playerNumGoals, int opponentNumGoals)
	{
		this.game = game;
		titleText.text = StringsStore.retrieve("paused");
		scoreText.text = playerNumGoals + " - " + opponentNumGoals;
		resumeButton.setText(StringsStore.retrieve("resume"));
		restartButton.setText(StringsStore.retrieve("restart"));
		howToButton.setText(StringsStore.retrieve("howTo"));
		resumeButton.click += resume;
		restartButton.click += () => {
			if (onRestart != null)
				onRestart();
		};
		howToButton.click += () => {
			game.gameController.showHowToPlay();
			resume();
		};
	}

	private void resume()
	{
		MessageBus.instance.dispatchGamePaused(false);
		if (onResume != null)
			onResume();
	}
}
