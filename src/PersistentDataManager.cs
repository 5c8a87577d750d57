using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Owns the one PersistentData of the player: loaded from save.json in the persistent data folder
/// on first use (defaults if there is none), written by Save. The data is reloaded if the folder
/// changes.
/// </summary>
public static class PersistentDataManager
{
	private static PersistentData m_Data = null;
	private static string m_DataPath = null;
	private static JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new JsonStringEnumConverter() } };

	private static string GetSavePath()
	{
		return Path.Combine(Application.persistentDataPath, "save.json");
	}

	public static PersistentData GetData()
	{
		string path = GetSavePath();
		if (m_Data == null || m_DataPath != path)
		{
			m_Data = null;
			m_DataPath = path;
			if (File.Exists(path))
			{
				try
				{
					m_Data = JsonSerializer.Deserialize<PersistentData>(File.ReadAllText(path), m_JsonOptions);
				}
				catch (Exception e)
				{
					Debug.LogWarning("Save file " + path + " could not be read, starting over: " + e.Message);
				}
			}
			if (m_Data == null)
			{
				m_Data = new PersistentData();
			}
		}
		return m_Data;
	}

	public static void Save()
	{
		PersistentData data = GetData();
		Directory.CreateDirectory(Path.GetDirectoryName(m_DataPath));
		File.WriteAllText(m_DataPath, JsonSerializer.Serialize(data, m_JsonOptions));
	}

	/// <summary>
	/// Starts over with new defaults and saves them. The quest and timed reward records are reset
	/// in place, since DailyQuestManager and TimedRewardManager hold them.
	/// </summary>
	public static void Reset()
	{
		PersistentData old = GetData();
		m_Data = new PersistentData { m_DailyQuests = old.m_DailyQuests, m_TimedReward = old.m_TimedReward };
		Array.ForEach(m_Data.m_DailyQuests, quest => quest.Reset());
		m_Data.m_TimedReward.Reset();
		Save();
	}
}
