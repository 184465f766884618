/// <summary>
/// One pair of boots from boots.json: shop data, unlock conditions and the kick values the swipe
/// shot reads (loft in radians, power, curve, curveSpeed). owned is worked out at run time.
/// </summary>
public class BootsData {
	public string id;
	public string name;
	public string sprite;
	public string purchaseId;
	public int showPower;
	public int showCurve;
	public string[] unlockableIds = new string[0];

	public float loft;
	public float power;
	public float curve;
	public float curveSpeed;

	public bool owned;
}
