// Stand-in for the AdColony video ad SDK: no video is ever available (no fill), so its callbacks are never called.
using System;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	public static void ShowV4VC(bool popup, string zoneId)
	{
	}
}
