using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows Unity Ads. The callback (null allowed) gets the result: for a plain ad true when it was
/// shown, for a rewarded ad true only when it was watched to the end. Nothing shown gives false.
/// </summary>
public static class AdManager
{
	private const string AD_PLACEMENT = "video";
	private const string REWARDED_AD_PLACEMENT = "rewardedVideo";

	// Plain ads are held back until ADS_MINIMUM_INTERVAL seconds have passed since the last ad.
	private static DateTime m_LastAdTime = DateTime.MinValue;

	public static void ShowAd(Action<bool> onShown)
	{
		bool bIntervalPassed = (DateTime.UtcNow - m_LastAdTime).TotalSeconds >= GlobalDefines.ADS_MINIMUM_INTERVAL;
		Show(AD_PLACEMENT, bIntervalPassed, false, onShown);
	}

	public static void ShowRewardedAd(Action<bool> onShown)
	{
		Show(REWARDED_AD_PLACEMENT, true, true, onShown);
	}

	private static void Show(string placement, bool bAllowed, bool bRewarded, Action<bool> onShown)
	{
		if(GlobalDefines.DEBUG_DISABLE_ADS || !bAllowed || !Advertisement.IsReady(placement))
		{
			if(onShown != null)
			{
				onShown(false);
			}
			return;
		}

		Advertisement.Show(placement, new ShowOptions { resultCallback = result =>
		{
			if(result != ShowResult.Failed)
			{
				m_LastAdTime = DateTime.UtcNow;
			}
			if(onShown != null)
			{
				onShown(bRewarded ? result == ShowResult.Finished : result != ShowResult.Failed);
			}
		}});
	}
}
