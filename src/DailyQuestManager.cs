/*
 * Keeps a fixed set of daily quest slots, loaded once from persistent data by the static
 * constructor, and moves them through issuing, cancelling and progress. CheckForNewQuests fills
 * blank slots with one new quest for each elapsed quest day, stores the check day, and sends
 * metrics and notifications. IssueFirstQuest switches the system on and then runs that check.
 * Gameplay code calls the Notify methods, which go through IncrementQuestOfType to advance
 * matching active quests and raise a shared progressed flag. Callers read that flag with
 * HaveQuestsProgressed and clear it with ResetQuestProgressMonitor.
 */
using UnityEngine;

public static class DailyQuestManager
{
	/// <summary>
	/// One entry per slot, with length DAILY_QUEST_ACTIVE_NUM_MAX; blank entries are the ones
	/// CheckForNewQuests refills.
	/// </summary>
	private static DailyQuest[]   m_Quests;		

	private static bool m_bQuestProgressed = false;

	static DailyQuestManager()
	{
		LoadDailyQuests();
	}

	public static int GetNumActiveQuests()
	{
		int activeCount = 0;
		foreach (DailyQuest quest in m_Quests)
		{
			if ( quest.IsActive() )
				activeCount++;
		}

		return activeCount;
	}

	public static int GetNumCompleteQuests()
	{
		int completeCount = 0;
		foreach (DailyQuest quest in m_Quests)
		{
			if ( quest.IsComplete() )
				completeCount++;
		}

		return completeCount;
	}

	public static bool CheckForNewQuests()
	{
		bool bNewQuest = false;

		PersistentData persist = PersistentDataManager.GetData();
		if ( persist.DailyQuestSystemIsActive() )
		{
			long lastCheckedDay = persist.DailyQuestGetLastCheckedDay();
			// One quest per elapsed quest day: a last checked day of 100 and a current day of 103
			// give 3, though the loop below stops early once no blank slot is left.
			int questsNeeded = (int)(GetCurrentQuestDay() - lastCheckedDay);
			int numQuestsIssued = 0;

			if (questsNeeded > 0)
			{
				// Ensure there's at least one quest needed for first time
				if (lastCheckedDay == 0)
					questsNeeded = 1;
				
				// Each pass issues into the first blank slot, and the loop ends when questsNeeded
				// reaches zero or GetAvailableQuestIndex returns -1.
				while (GetAvailableQuestIndex() >= 0 && questsNeeded > 0)
				{
					m_Quests[GetAvailableQuestIndex()].CreateQuest();
					questsNeeded--;
					numQuestsIssued++;

					// Only need to notify about the first new quest
					bNewQuest = true;
				}
			}

			// The check day is stored even when nothing was issued, so days that pass while every
			// slot is full are not owed later.
			persist.DailyQuestUpdateLastCheckedDay();

			if (numQuestsIssued > 0)
				MetricsManager.DailyQuestsIssued(numQuestsIssued);

			if (bNewQuest)
				NotificationManager.UpdateDailyQuestNotifications();
		}

		return bNewQuest;
	}

	public static bool IssueFirstQuest()
	{
		PersistentDataManager.GetData().DailyQuestSystemActivate();
		MetricsManager.DailyQuestFirstIssued();

		return CheckForNewQuests();
	}

	public static bool IsCancelAvailable()
	{
		// Allows one cancel per quest day: this stays true until CancelQuest stores today as the
		// last canceled day.
		return ( PersistentDataManager.GetData().DailyQuestGetLastCanceledDay() != GetCurrentQuestDay() );
	}

	public static long GetCurrentQuestDay()
	{
		// Whole days since the timestamp origin; integer division drops the partial day, so a time
		// 2.5 days in gives day 2.
		return Utils.SystemGetTimeStampTicks() / Utils.SystemGetTimeTicksForOneDay();
	}

	public static DailyQuest GetQuest(int index)
	{
		// index counts only active or complete quests and skips blank slots: with slots [blank,
		// active, complete], index 0 returns the second slot, index 1 the third, and index 2
		// returns null.
		int questIndex = 0;

		foreach (DailyQuest quest in m_Quests)
		{
			if ( quest.IsActive() || quest.IsComplete() )
			{
				if (index == questIndex)
					return quest;

				questIndex++;
			}
		}

		return null;
	}

	public static int GetNumAvailableQuestSlots()
	{
		int numBlanks = 0;

		for (int i = 0; i < m_Quests.Length; ++i)
		{
			if ( m_Quests[i].IsBlank() )
				numBlanks++;
		}

		return numBlanks;
	}

	public static bool CancelQuest(int index)
	{
		if ( IsCancelAvailable() )
		{
			DailyQuest quest = GetQuest(index);
			if ( quest != null && quest.IsActive() )
			{
				// The cancel is reported before Cancel runs, but the cancel day is stored only
				// when CreateQuest refills the slot, so a failed refill returns false and leaves
				// cancelling available today.
				MetricsManager.DailyQuestCanceled(quest.GetQuestType());

				quest.Cancel();
				if ( quest.CreateQuest() )
				{
					// Flush the current cancel day
					PersistentDataManager.GetData().DailyQuestUpdateLastCanceledDay();
					return true;
				}
			}
		}

		return false;
	}

	public static bool IsQuestAlreadyActive(DailyQuestType type)
	{
		// Make sure we don't already have a quest of this type active
		foreach (DailyQuest quest in m_Quests)
		{
			// Complete quests count as taken, as well as active ones.
			if ( quest.IsActive() || quest.IsComplete() )
			{
				if ( quest.GetQuestType() == type )
					return true;
			}
		}	

		return false;
	}

	public static void ResetQuestProgressMonitor()
	{
		m_bQuestProgressed = false;
	}

	public static bool HaveQuestsProgressed()
	{
		return m_bQuestProgressed;
	}

#region Quest Notifications

	public static void NotifyEnemyKilled(EnemyType enemyType)
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.EnemyKills);
		if (enemyType == EnemyType.Fighter)
			IncrementQuestOfType(DailyQuestType.FighterKills);
		else if (enemyType == EnemyType.Destroyer)
			IncrementQuestOfType(DailyQuestType.DestroyerKills);
	}

	public static void NotifyStructureBuilt(StructureType structureType)
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.BuildStructures);
		if (structureType == StructureType.LaserTurret)
			IncrementQuestOfType(DailyQuestType.BuildLaserTurrets);
		else if (structureType == StructureType.Miner)
			IncrementQuestOfType(DailyQuestType.BuildMiners);
	}

	public static void NotifyStructureUpgraded(StructureType structureType)
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.UpgradeStructures);
	}

	public static void NotifyStructureDestroyed(StructureType structureType)
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.StructuresDestroyed);
	}

	public static void NotifyEnemyEMPStunned()
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.EMPStunEnemies);
	}

	public static void NotifyAsteroidFullyMined()
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.MineAsteroids);
	}

	public static void NotifyEndlessGameFinished()
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.PlayEndlessGames);
	}

	public static void NotifyCampaignGameVictory()
	{
		// Quest notifications
		IncrementQuestOfType(DailyQuestType.CompleteCampaignGames);
	}

	public static void NotifyFriendlyUnitBuilt(FriendlyUnitType fuType)
	{
		// Quest notifications
		if (fuType == FriendlyUnitType.Fighter) 
			IncrementQuestOfType(DailyQuestType.BuildFriendlyFighters);
	}

	public static void NotifyFriendlyUnitDestroyed(FriendlyUnitType fuType)
	{
		// Quest notifications
		if (fuType == FriendlyUnitType.Fighter) 
			IncrementQuestOfType(DailyQuestType.FriendlyFightersDestroyed);
	}

#endregion

	private static void LoadDailyQuests()
	{
		// Load quest states
		PersistentData persist = PersistentDataManager.GetData();
		DailyQuestSaveData[] questStates = persist.DailyQuestGetData();

		// Get quest data from quest states
		m_Quests = new DailyQuest[ GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX ];
		// Assumes the saved array holds at least DAILY_QUEST_ACTIVE_NUM_MAX entries; slot i is
		// built from saved entry i.
		for (int i = 0; i < GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX; ++i)
		{
			m_Quests[i] = new DailyQuest(questStates[i]);
		}
	}

	private static long GetMostRecentQuestDays()
	{
		// Returns 0 when no quest has a later issue day.
		long recentQuestDay = 0 ;
		foreach (DailyQuest quest in m_Quests)
		{
			if ( quest.GetDayIssued() > recentQuestDay )
				recentQuestDay = quest.GetDayIssued();
		}	

		return recentQuestDay;
	}

	private static int GetAvailableQuestIndex()
	{
		for (int i = 0; i < m_Quests.Length; ++i)
		{
			if ( m_Quests[i].IsBlank() )
			{
				return i;
			}
		}	

		// -1 means every slot is occupied.
		return -1;
	}

	private static void IncrementQuestOfType(DailyQuestType type)
	{
		foreach (DailyQuest quest in m_Quests)
		{
			// Only active quests advance, and every matching one is incremented; any increment
			// sets the progressed flag until ResetQuestProgressMonitor clears it.
			if (quest.IsActive() && quest.GetQuestType() == type)
			{
				quest.IncrementProgress();
				m_bQuestProgressed = true;
			}
		}
	}
}
