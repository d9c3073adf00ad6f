// Stand-in for the Chartboost SDK (ChartboostSDK), not the ad service: no interstitial is cached
// unless a test caches one; showing one prints it and uses it up.
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheInterstitial(CBLocation location) { cached.Add(location); }

		public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

		public static void showInterstitial(CBLocation location)
		{
			UnityEngine.Debug.Log("Chartboost interstitial shown: " + location);
			cached.Remove(location);
		}
	}
}
