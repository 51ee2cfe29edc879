// Stand-in for the Amazon mobile ads plug-in: no interstitial is ever ready (no fill).
public class AmazonAds
{
	public static readonly AmazonAds current = new AmazonAds();

	public void Init()
	{
	}

	public bool IsInterstitialReady()
	{
		return false;
	}
}
