/// <summary>
/// MoPub ad units: the interstitial for players who never paid and the one for those who did.
/// </summary>
public static class AdUnitIds
{
	public const string _interstitialAdUnitId = "worldDomInterstitial";
	public const string _paidInterstitialAdUnitId = "worldDomPaidInterstitial";
}
