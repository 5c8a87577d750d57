/*
 * Reads the save once through PersistentDataManager.GetData and sends it to the caller's print
 * delegate as a fixed run of labelled lines, one call per line. Each list is gathered first and
 * then joined, so an empty list leaves its label with nothing after it. The endless line comes
 * from the lazy EndlessMaps iterator. The last two lines read the notification and game-service
 * singletons instead of the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// The host's `data` command: the saved player data in a few lines, read through PersistentData.
public static class PlayerDataPrinter
{
	public static void Print(Action<string> print)
	{
		PersistentData data = PersistentDataManager.GetData();
		print("bucks " + data.SpaceBucksGet() + ", gems " + data.SpaceGemsGet());
		print("selected campaign " + data.SelectedCampaignGet() + " level " + data.SelectedLevelGet() + " " + data.SelectedDifficultyGet() + " " + data.SelectedGameModeGet());

		List<string> levels = new List<string>();
		// Difficulty indices 0 to 3, each with level indices 0 through CAMPAIGN_NUM_LEVELS
		// inclusive, all for campaign 1. Each hit is shown as its Difficulty name and level
		// number.
		for (int difficulty = 0; difficulty < 4; difficulty++)
		{
			for (int level = 0; level <= GlobalDefines.CAMPAIGN_NUM_LEVELS; level++)
			{
				if (data.CampaignLevelIsComplete(1, difficulty, level))
				{
					levels.Add((Difficulty)difficulty + " " + level);
				}
			}
		}
		print("completed: " + string.Join(", ", levels));

		List<string> bought = new List<string>();
		// Level indices 0 to 18 inclusive, 19 checks, for campaign 1.
		for (int level = 0; level <= 18; level++)
		{
			if (data.CampaignLevelIsPurchased(1, level))
			{
				bought.Add(level.ToString());
			}
		}
		print("campaign purchased " + data.CampaignIsPurchased(1) + ", levels purchased: " + string.Join(" ", bought));

		List<string> unlocked = new List<string>(), purchased = new List<string>();
		foreach (StructureType type in Enum.GetValues(typeof(StructureType)))
		{
			// Unknown and Max are left out. Each unlocked item goes into exactly one of the two
			// lists, so the second list holds only unlocked items not yet bought. Structures and
			// station abilities share both lists.
			if (type != StructureType.Unknown && type != StructureType.Max && data.StructureIsUnlocked(type))
			{
				(data.StructureIsPurchased(type) ? purchased : unlocked).Add(type.ToString());
			}
		}
		foreach (StationAbilityType type in Enum.GetValues(typeof(StationAbilityType)))
		{
			if (type != StationAbilityType.Unknown && data.StationAbilityIsUnlocked(type))
			{
				(data.StationAbilityIsPurchased(type) ? purchased : unlocked).Add(type.ToString());
			}
		}
		print("purchased: " + string.Join(" ", purchased));
		print("unlocked, not purchased: " + string.Join(" ", unlocked));

		List<string> upgrades = new List<string>();
		foreach (PersistentUpgradeType type in Enum.GetValues(typeof(PersistentUpgradeType)))
		{
			// The enum value doubles as the upgrade index, and only levels above 0 are listed.
			int level = data.PersistentUpgradeGetLevel((int)type);
			if (level > 0)
			{
				upgrades.Add(type + " " + level);
			}
		}
		print("upgrades: " + string.Join(", ", upgrades));

		List<string> quests = new List<string>();
		foreach (DailyQuestSaveData quest in data.DailyQuestGetData())
		{
			quests.Add(quest.m_Type + " " + quest.m_Progress);
		}
		print("quests" + (data.DailyQuestSystemIsActive() ? "" : " (inactive)") + ": " + string.Join(", ", quests));

		TimedRewardSaveData reward = data.TimedRewardGetData();
		// Issue time plus duration is read as DateTime ticks and written in the "u" universal
		// sortable form.
		print("timed reward: " + (reward.IsActive() ? reward.m_Reward + ", ready " + new DateTime(reward.m_TimeIssued + reward.m_Duration).ToString("u") : "none"));
		print("endless best: " + string.Join(" ", EndlessMaps(data)));
		print("notifications: " + string.Join(", ", UM_NotificationController.instance.ScheduledNotifications.Select(n => n.Title)));
		print("achievements: " + string.Join(", ", UM_GameServiceManager.instance.UnlockedAchievements));
	}

	static IEnumerable<string> EndlessMaps(PersistentData data)
	{
		for (int map = 1; map <= GlobalDefines.ENDLESS_NUM_LEVELS; map++)
		{
			if (data.EndlessMapIsUnlocked(map))
			{
				// Each unlocked map gives its best percentage for the currently selected
				// difficulty, as in 3:75%.
				yield return map + ":" + data.EndlessMapGetBestMiningPercent(map, (int)data.SelectedDifficultyGet()) + "%";
			}
		}
	}
}
