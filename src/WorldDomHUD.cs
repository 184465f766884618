using UnityEngine;
using System.Collections;

/// <summary>
/// The match HUD: score card, the clock of the current half, the half, the pause button, the goal
/// title and the missed-shot titles shown for a moment at a screen point.
/// </summary>
public class WorldDomHUD : MonoBehaviour
{
	public TextMesh scoreText;
	public TextMesh clockText;
	public TextMesh halfText;
	public TextMesh goalText;
	public TextMesh missedTitleText;
	public Button pauseButton;

	private const float titleTime = 1.5f;

	private Match match;
	private string opponentName;

	public void init(Match match)
	{
		this.match = match;
		opponentName = TeamsStore.retrieveTeamById(match.matchConfig.matchData.opponentTeam).shortName;
		halfText.text = StringsStore.retrieve("firstHalf");
		goalText.text = StringsStore.retrieve("goal");
		goalText.gameObject.SetActive(false);
		missedTitleText.gameObject.SetActive(false);
		pauseButton.setText(StringsStore.retrieve("pause"));
		pauseButton.click += () => MessageBus.instance.dispatchGamePaused(true);
		score(false, false);
	}

	void Update()
	{
		int seconds = Mathf.CeilToInt(match.time);
		clockText.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Shows the match's goals after the player or the opponent scored.
	/// </summary>
	public void score(bool player, bool opponent)
	{
		scoreText.text = StringsStore.retrieve("you") + " " + match.playerNumGoals + " - " + match.opponentNumGoals + " " + opponentName;
	}

	public void deactivateApartFromScorecard()
	{
		setPlayElementsActive(false);
	}

	public void reactivate()
	{
		setPlayElementsActive(true);
	}

	public void secondHalfStarted()
	{
		halfText.text = StringsStore.retrieve("secondHalf");
	}

	public void playAnimation()
	{
		StartCoroutine(showTitle(goalText.gameObject));
	}

	public void showMissedTitle(Vector2 screenPosition, string text)
	{
		missedTitleText.text = text;
		missedTitleText.transform.position = new Vector3(screenPosition.x, screenPosition.y, 0f);
		StartCoroutine(showTitle(missedTitleText.gameObject));
	}

	private IEnumerator showTitle(GameObject title)
	{
		title.SetActive(true);
		yield return new WaitForSeconds(titleTime);
		title.SetActive(false);
	}

	private void setPlayElementsActive(bool isActive)
	{
		clockText.gameObject.SetActive(isActive);
		halfText.gameObject.SetActive(isActive);
		pauseButton.gameObject.SetActive(isActive);
		goalText.gameObject.SetActive(false);
		missedTitleText.gameObject.SetActive(false);
	}
}
