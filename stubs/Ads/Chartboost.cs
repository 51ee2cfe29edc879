// Stand-in for the Chartboost ad SDK: no ad is ever ready (no fill), and its events are never raised.
using System;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		NetworkFailure,
		NoAdFound
	}

	public class CBLocation
	{
		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
#pragma warning disable 0067
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
#pragma warning restore 0067

		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return false;
		}

		public static void showInterstitial(CBLocation location)
		{
		}
	}
}
