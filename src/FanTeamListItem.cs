/*
 * One selectable team row in a searchable list. Awake labels the button and hooks its click. init
 * stores the team and the list, and for the current team it hides the button and greys the label.
 * A click passes the stored team to the list's onTeamSelected.
 */
using UnityEngine;

public class FanTeamListItem : MonoBehaviour
{
  public TextMesh label;
  public Button button;
  private ItemListSearchable parentList;
  public FanTeamData teamData;
  private static readonly Color inactiveColor = new Color(0.5f, 0.5f, 0.5f);
  private static readonly Color activeColor = Color.white;

  public void Awake()
  {
    this.button.setText(StringsStore.retrieve("select"));
    this.button.click += onButtonClicked;
  }

  public void init(FanTeamData data, ItemListSearchable list, bool isCurrentTeam)
  {
    this.teamData = data;
    if (isCurrentTeam)
    {
      this.button.gameObject.SetActive(false);
      this.label.color = inactiveColor;
    }
    else
      this.label.color = activeColor;
    this.label.text = this.teamData.name.ToUpper();
    this.parentList = list;
  }

  private void onButtonClicked() => parentList.onTeamSelected(teamData);
}
