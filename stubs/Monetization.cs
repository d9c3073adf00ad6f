// Stand-in for the Unity Monetization SDK (UnityEngine.Monetization), not the ad service: a
// placement is ready once the SDK is initialised, and showing one prints it and reports
// nextResult (Finished unless a test sets another).
namespace UnityEngine.Monetization
{
	public enum ShowResult { Finished, Skipped }

	public delegate void ShowAdFinishCallback(ShowResult finishState);

	public class PlacementContent
	{
		public string placementId;
	}

	public class ShowAdPlacementContent : PlacementContent
	{
		public void Show(ShowAdFinishCallback finishCallback = null)
		{
			Debug.Log("Unity ad shown: " + placementId);
			finishCallback?.Invoke(Monetization.nextResult);
		}
	}

	public static class Monetization
	{
		public static ShowResult nextResult = ShowResult.Finished;
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }

		public static bool IsReady(string placementId) => initialized;

		public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent { placementId = placementId };
	}
}
