/*
 * init keeps the match and stars for show and links continue to onComplete, then picks when the
 * result appears. After a loss or draw, show runs at once. After a win, the content is hidden and
 * show is chained behind the player's run and the camera's win animation. show fills the texts and
 * stars and turns the content back on.
 */
using UnityEngine;

/// <summary>
/// The match result with its stars. After a win it waits for the player's win run and the
/// camera's win animation before it shows; continue raises onComplete.
/// </summary>
public class WorldDomEndGameOverlay : Overlay
{
	public TextMesh titleText;
	public TextMesh scoreText;
	public WorldDomItemStar star1;
	public WorldDomItemStar star2;
	public WorldDomItemStar star3;
	public Button continueButton;

	public System.Action onComplete;

	private Match match;
	private int stars;

	public void init(Match match, int stars)
	{
		this.match = match;
		this.stars = stars;
		continueButton.setText(StringsStore.retrieve("continue"));
		continueButton.click += () => {
			if (onComplete != null)
				onComplete();
		};

		if (match.playerNumGoals > match.opponentNumGoals)
		{
			setContentActive(false);
			SoccerPlayer player = Game.instance.player;
			GameCamera gameCamera = Game.instance.gameCamera;
			player.setPosition(Game.instance.ballManager.transform.position);
			// The camera's end hook is set only once the run has ended, so show waits for both
			// animations in turn.
			player.onRunEnded = () => {
				gameCamera.onWinAnimationEnd = show;
				gameCamera.startWinAnimation(player.transform);
			};
			player.playWinAnimation();
		}
		else
		{
			show();
		}
	}

	private void show()
	{
		setContentActive(true);
		bool won = match.playerNumGoals > match.opponentNumGoals;
		titleText.text = StringsStore.retrieve(won ? "dominated" : "notDominated");
		scoreText.text = match.playerNumGoals + " - " + match.opponentNumGoals;
		// With stars 2, star1 and star2 are enabled and star3 is not; 0 leaves all three off.
		star1.enable(stars >= 1);
		star2.enable(stars >= 2);
		star3.enable(stars >= 3);
		if (won)
			AudioManager.instance.play(AudioIds.dominated);
	}

	private void setContentActive(bool isActive)
	{
		titleText.gameObject.SetActive(isActive);
		scoreText.gameObject.SetActive(isActive);
		star1.gameObject.SetActive(isActive);
		star2.gameObject.SetActive(isActive);
		star3.gameObject.SetActive(isActive);
		continueButton.gameObject.SetActive(isActive);
	}
}
