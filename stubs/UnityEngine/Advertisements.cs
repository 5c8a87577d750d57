// Stand-in for Unity Ads (UnityEngine.Advertisements): shows nothing and reports the result the host/test set.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Host/test settings: whether a placement is ready and what the next shown ad reports.
		public static bool HostAdsReady = true;
		public static ShowResult HostShowResult = ShowResult.Finished;
		public static int ShowCount { get; private set; }

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; } = true;
		public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }
		public static bool IsReady(string placementId) { return isInitialized && HostAdsReady; }
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady(placementId) ? HostShowResult : ShowResult.Failed;
			if (result != ShowResult.Failed) ShowCount++;
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
