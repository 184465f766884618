/*
 * Shows one fixture's opponent together with either a live countdown, for the status "in
 * progress", or the status in capitals. An endTime of -1 stops Update from rewriting the countdown
 * each frame.
 */
using UnityEngine;

public class FanChallengeTableFixtureListItem : MonoBehaviour
{
  public CCText itemName;
  public CCText info;
  public GameObject clock;
  private long endTime;

  public void init(FanChallengeFixtureData fixtureData)
  {
    itemName.Text = fixtureData.opponentTeam;
    if (fixtureData.status == "in progress")
    {
      endTime = fixtureData.endTime;
      clock.gameObject.SetActive(true);
    }
    else
    {
      endTime = -1L;
      info.Text = fixtureData.status.ToUpper();
      clock.gameObject.SetActive(false);
    }
  }

  private void Update()
  {
    if (endTime == -1L)
      return;
    info.Text = StickUtil.formatFanChallengeTime(endTime - StickUtil.getUnixEpochNow(), true);
  }
}
