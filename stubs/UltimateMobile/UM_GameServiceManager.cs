// Stand-in for Ultimate Mobile game services: a local player signs in and unlocked achievements are recorded in memory.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

/// <summary>
/// Connect makes a local player from the OS user name and sets the connected state, which
/// unlocking, resetting and showing achievements each require.
/// </summary>
public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_Player
{
	public string PlayerId = string.Empty;
	public string Name = string.Empty;
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	private readonly List<string> m_Unlocked = new List<string>();
	public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.UNDEFINED;
	public UM_Player Player { get; private set; }
	public IReadOnlyList<string> UnlockedAchievements { get { return m_Unlocked; } }
	public int AchievementsUIShownCount { get; private set; }

	public void Connect()
	{
		string name = string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;
		Player = new UM_Player { PlayerId = "local:" + name, Name = name };
		ConnectionSate = UM_ConnectionState.CONNECTED;
	}

	// Like the real services, needs a signed-in player.
	public void UnlockAchievement(string id)
	{
		if (ConnectionSate == UM_ConnectionState.CONNECTED && !m_Unlocked.Contains(id)) m_Unlocked.Add(id);
	}

	public void ResetAchievements() { if (ConnectionSate == UM_ConnectionState.CONNECTED) m_Unlocked.Clear(); }
	public void ShowAchievementsUI() { if (ConnectionSate == UM_ConnectionState.CONNECTED) AchievementsUIShownCount++; }
}
