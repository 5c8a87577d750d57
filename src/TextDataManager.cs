using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up the player-facing text of TextData by key. The typed getters build the keys the
/// table uses: "Campaign1Level3Name", a structure, ability, upgrade or quest name, and the quest
/// name plus "Desc".
/// </summary>
public static class TextDataManager
{
	private static Dictionary<string, string> m_Texts = null;

	/// <summary>
	/// A missing key is logged and returned as the text, so it shows up on screen without harm.
	/// </summary>
	public static string GetText(string key)
	{
		if (m_Texts == null)
		{
			m_Texts = new Dictionary<string, string>();
			for (int i = 0; i < TextData.m_Text.GetLength(0); i++)
			{
				m_Texts.TryAdd(TextData.m_Text[i, 0], TextData.m_Text[i, 1]);
			}
		}

		string text;
		if (key != null && m_Texts.TryGetValue(key, out text))
		{
			return text;
		}

		Debug.LogWarning("TextDataManager: no text for key " + key);
		return key;
	}

	/// <summary>
	/// Endless and Protect maps have no name rows; they are the random sectors, "Random 2" as the
	/// battle report names them. The online level likewise.
	/// </summary>
	public static string GetLevelNameText(int campaign, int level, GameMode mode)
	{
		if (mode == GameMode.Endless || mode == GameMode.Protect)
		{
			return "Random " + level;
		}
		if (mode == GameMode.Online)
		{
			return "Online " + level;
		}
		return GetText("Campaign" + campaign + "Level" + level + "Name");
	}

	public static string GetLevelDescriptionText(int campaign, int level, GameMode mode)
	{
		if (mode == GameMode.Endless || mode == GameMode.Protect)
		{
			return GetText("EndlessLevelDesc");
		}
		return GetText("Campaign" + campaign + "Level" + level + "Desc");
	}

	public static string GetStructureNameText(StructureType type)
	{
		return GetText(type.ToString());
	}

	public static string GetStationAbilityNameText(StationAbilityType type)
	{
		return GetText(type.ToString());
	}

	public static string GetPersistentUpgradeNameText(PersistentUpgradeType type)
	{
		return GetText(type.ToString());
	}

	public static string GetDailyQuestNameText(DailyQuestType type)
	{
		return GetText(type.ToString());
	}

	public static string GetDailyQuestDescriptionText(DailyQuestType type)
	{
		return GetText(type.ToString() + "Desc");
	}
}
