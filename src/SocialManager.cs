/*
 * Wraps UM_GameServiceManager for sign-in state, the player name and achievements. Init connects
 * only once.
 */
using UnityEngine;
using SA.Common.Pattern;

public static class SocialManager {

	public static void Init() {
		if (!m_bInitDone) {
			Debug.Log("Starting Social Manager");
			UM_GameServiceManager.instance.Connect();
			m_bInitDone = true;
		}
	}

	public static bool IsSignedIn() {
		return UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED;
	}

	/// <summary>
	/// Returns an empty string unless connected and a player object exists.
	/// </summary>
	public static string GetPlayerName() {
		if( IsSignedIn() && UM_GameServiceManager.instance.Player != null ){
			return UM_GameServiceManager.instance.Player.Name;
		}

		return string.Empty;
	}

	public static void ShowAchievementDashboard() {
		UM_GameServiceManager.instance.ShowAchievementsUI ();
	}

	public static void UnlockAchievement(string achievementName, float percent = 100) {
		UM_GameServiceManager.instance.UnlockAchievement (achievementName);
	}

	/// <summary>
	/// Builds the achievement id from the numbers, e.g. campaign 2, level 5 gives
	/// "Campaign2Level5"; endless levels give "EndlessLevel" plus the level.
	/// </summary>
	public static void UnlockAchievementCampaignLevelComplete( int campaign, int level ) {
		string achievementName = "Campaign" + campaign.ToString() + "Level" + level.ToString();
		UnlockAchievement (achievementName);
	}

	public static void UnlockAchievementEndlessLevelComplete( int level ) {
		string achievementName = "EndlessLevel" + level.ToString();
		UnlockAchievement (achievementName);
	}

	public static void ResetAllAchievements() {
		UM_GameServiceManager.instance.ResetAchievements ();
	}

	public static void RequestSocialNetworkBackendAuthentication() {
	}

	private static bool m_bInitDone = false;
}
