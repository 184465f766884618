using UnityEngine;

/// <summary>
/// Shirt merchandise whose top sprite follows the fan team's shirt pattern.
/// </summary>
public class MerchandiseShirtItem : MerchandiseItem {

	FanTeam fanTeam;

	public string[] shirtTypes;
	public Sprite[] topShirtSprites;

	public override void init(FanTeam teamData, bool haveUnlocked, string merchReference, MerchandiseItemInfoPanel infoPanel, bool _displayOnly) {

		base.init (teamData, haveUnlocked, merchReference, infoPanel, _displayOnly);

		// Stored after the base init, which therefore cannot see this team yet.
		this.fanTeam = teamData;

		initShirtDetails();
	}

	private void initShirtDetails() {

		topRenderer.sprite = MerchandiseManager.instance.getTopSpriteForShirtType(fanTeam.shirtPattern);
	}
}
