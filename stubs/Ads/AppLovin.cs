// Stand-in for the AppLovin ad SDK: no ad is ever ready (no fill), and no event is ever sent to the listener.
public static class AppLovin
{
	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
	}

	public static void PreloadInterstitial()
	{
	}

	public static bool HasPreloadedInterstitial()
	{
		return false;
	}

	public static void ShowInterstitial()
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}

	public static void ShowRewardedInterstitial()
	{
	}

	public static void ShowAd(int x, int y)
	{
	}

	public static void HideAd()
	{
	}
}
