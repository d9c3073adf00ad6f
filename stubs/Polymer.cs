// Stand-in for the Poly (UP) ad SDK (Polymer), not the ad service: interstitial and reward are
// ready once it is initialised; a show prints; a reward show calls the reward callback at once;
// the bottom banner's state is recorded.
using System;

namespace Polymer
{
	public static class PolyBaseApi
	{
		static bool initialized;
		public static bool bannerShowing;

		public static void initPolyAdSDK(int zone) { initialized = true; }

		public static bool isInterstitialReady(string placeId) => initialized;

		public static bool isRewardReady() => initialized;

		public static void showIntersitialAd(string placeId) { UnityEngine.Debug.Log("Poly interstitial shown: " + placeId); }

		public static void showRewardAd(string placeId)
		{
			UnityEngine.Debug.Log("Poly reward ad shown: " + placeId);
			UPSDK.UPRewardDidGivenCallback?.Invoke(placeId, "reward given");
		}

		public static void showBannerAdAtBottom(string placeId)
		{
			UnityEngine.Debug.Log("Poly banner shown: " + placeId);
			bannerShowing = true;
		}

		public static void hideBannerAdAtBottom()
		{
			UnityEngine.Debug.Log("Poly banner hidden");
			bannerShowing = false;
		}
	}

	public static class UPSDK
	{
		public static Action<string, string> UPRewardDidGivenCallback;
	}
}
