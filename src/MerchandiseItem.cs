/*
 * Drives one merchandise tile. init records the team, lock state and reference, then shows a blank
 * sprite when the item is locked, or the bottom, top, detail and team-name layers when it is
 * unlocked. Unless the item is display-only, init also hooks the button so a click opens the info
 * panel. makeDisplayOnlyCopy repeats another item's look with no panel. getScalingReferenceSprite
 * picks the sprite used for size adjustment.
 */
using UnityEngine;

public class MerchandiseItem : MonoBehaviour
{
  public bool displayOnly;
  public SpriteRenderer bottomRenderer;
  public SpriteRenderer topRenderer;
  public SpriteRenderer detailRenderer;
  public Sprite bottomSprite;
  public Sprite topSprite;
  public Sprite detailSprite;
  public Sprite blankSprite;
  public FixtureCharacterShow fixtureCharacter;
  public Sprite sizeAdjustReferenceSprite;
  public bool showBottomWhenUnlocked;
  public CCText teamText;
  public bool notFanColoured;
  private Button merchButton;
  private MerchandiseItemInfoPanel itemInfoPanel;

  [HideInInspector]
  public string itemReference;
  [HideInInspector]
  public bool unlocked;

  public float scaling = -1f;

  private FanTeam teamData;

  /// <summary>
  /// merchButton is assigned only here, so init's click hookup depends on a Button on this
  /// GameObject.
  /// </summary>
  private void Awake() => merchButton = GetComponent<Button>();

  public void makeDisplayOnlyCopy(MerchandiseItem item)
  {
    notFanColoured = item.notFanColoured;
    init(item.teamData, true, item.itemReference, null, true);
  }

  public void init(FanTeam teamData, bool haveUnlocked, string merchReference, MerchandiseItemInfoPanel infoPanel) => init(teamData, haveUnlocked, merchReference, infoPanel, false);

  public virtual void init(FanTeam teamData_, bool haveUnlocked, string merchReference, MerchandiseItemInfoPanel infoPanel, bool _displayOnly)
  {
    // The character is dressed whether or not the item is unlocked.
    if (fixtureCharacter != null)
      fixtureCharacter.init(teamData_);
    teamData = teamData_;
    displayOnly = _displayOnly;
    unlocked = haveUnlocked;
    itemReference = merchReference;
    itemInfoPanel = infoPanel;
    // A locked item shows only the blank bottom sprite and hides the top, detail and team text
    // layers that are present.
    if (!haveUnlocked)
    {
      bottomRenderer.sprite = blankSprite;
      bottomRenderer.gameObject.SetActive(true);
      if (topRenderer != null)
        topRenderer.gameObject.SetActive(false);
      if (detailRenderer != null)
        detailRenderer.gameObject.SetActive(false);
      if (teamText != null)
      {
        teamText.Text = string.Empty;
        teamText.gameObject.SetActive(false);
      }
    }
    else
    {
      if (showBottomWhenUnlocked && bottomSprite != null)
      {
        bottomRenderer.sprite = bottomSprite;
        bottomRenderer.gameObject.SetActive(true);
      }
      else
        bottomRenderer.gameObject.SetActive(false);
      if (teamText != null)
      {
        this.teamText.gameObject.SetActive(true);
        this.teamText.Text = teamData.name.ToUpper();
      }
      // Items marked notFanColoured leave topRenderer untouched and keep the team text's existing
      // colour. For the others, the secondary colour is parsed from hex.
      if (!notFanColoured)
      {
        this.topRenderer.sprite = topSprite;
        this.topRenderer.gameObject.SetActive(true);
        if (teamText != null)
          teamText.Color = StickUtil.hexToColor(teamData.secondaryColour);
      }
      if (detailRenderer != null)
      {
        this.detailRenderer.sprite = detailSprite;
        this.detailRenderer.gameObject.SetActive(true);
      }
    }
    // A re-init on one item keeps a single click handler.
    if (displayOnly)
      return;
    this.merchButton.click -= onMerchButtonClick;
    this.merchButton.click += onMerchButtonClick;
  }

  private void onMerchButtonClick()
  {
    // A display-only copy, or an item given no panel, ignores clicks.
    if (displayOnly || itemInfoPanel == null)
      return;
    itemInfoPanel.gameObject.SetActive(true);
    itemInfoPanel.init(this);
  }

  public Sprite getScalingReferenceSprite()
  {
    // An explicit reference sprite wins. Without one, bottomSprite is used when
    // showBottomWhenUnlocked is set, and topSprite otherwise.
    Sprite scalingReferenceSprite = sizeAdjustReferenceSprite;
    if (scalingReferenceSprite == null)
    {
      if (showBottomWhenUnlocked)
        scalingReferenceSprite = bottomSprite;
      else
        scalingReferenceSprite = topSprite;
    }
    return scalingReferenceSprite;
  }
}
