// Stand-in for the AdRotator (Amazon interstitial) plug-in: nothing loads or shows, so its callbacks are never called.
using System;

public class AdRotator
{
	public static readonly AdRotator current = new AdRotator();

	public static Action AmazonAdFailed;
	public static Action AmazonAdDismissed;

	public void LoadInterstitial()
	{
	}

	public void ShowInterstitial()
	{
	}
}
