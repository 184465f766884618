using UnityEngine;

/// <summary>
/// Offered after a run of losses on one level: one or two boots on sale, not owned, that kick
/// harder than the boots in use.
/// </summary>
public class PostMatchUpsellOverlay : Overlay
{
	public enum BootSuggestMode
	{
		NONE,
		SINGLE,
		DOUBLE
	}

	public TextMesh titleText;
	public TextMesh boots1Text;
	public TextMesh boots2Text;
	public Button continueButton;

	public System.Action onContinueClicked;

	/// <summary>
	/// Fills boots1 and boots2 with the first suggestions in the boots list; false when there is
	/// none.
	/// </summary>
	public static bool shouldShow(ref BootsData boots1, ref BootsData boots2, ref BootSuggestMode bootSuggestMode)
	{
		BootsData[] allBoots = BootsStore.retrieveAllBoots();
		BootsData current = BootsStore.retrieveBootsById(SettingsStore.retrieveSetting<string>(SettingsIds.bootId)) ?? allBoots[0];
		foreach (BootsData boots in allBoots)
		{
			bool owned = PurchaseStore.retrievePurchase(boots.id) || Unibiller.GetPurchaseCount(boots.purchaseId) > 0;
			if (owned || string.IsNullOrEmpty(boots.purchaseId) || boots.power <= current.power)
				continue;
			if (boots1 == null)
				boots1 = boots;
			else if (boots2 == null)
				boots2 = boots;
		}
		bootSuggestMode = boots2 != null ? BootSuggestMode.DOUBLE : boots1 != null ? BootSuggestMode.SINGLE : BootSuggestMode.NONE;
		return bootSuggestMode != BootSuggestMode.NONE;
	}

	public void init(BootsData boots1, BootsData boots2, BootSuggestMode bootSuggestMode)
	{
		titleText.text = StringsStore.retrieve("upsellTitle");
		boots1Text.text = boots1.name;
		boots2Text.gameObject.SetActive(bootSuggestMode == BootSuggestMode.DOUBLE);
		if (bootSuggestMode == BootSuggestMode.DOUBLE)
			boots2Text.text = boots2.name;
		continueButton.setText(StringsStore.retrieve("continue"));
		continueButton.click += () => {
			if (onContinueClicked != null)
				onContinueClicked();
		};
	}
}
