using UnityEngine;

/// <summary>
/// The daily quest.
/// </summary>
public class DailyQuest
{
    /// <summary>
    /// The wrapped save data is mutated in place, so progress, collecting and cancelling all change
    /// the saved state.
    /// </summary>
    protected DailyQuestSaveData         m_Data;

    public DailyQuest(DailyQuestSaveData data)
    {
        m_Data = data;
    }

    /// <summary>
    /// Gets the type of quest.
    /// </summary>
    /// <returns>The quest type.</returns>
    public DailyQuestType GetQuestType()
    {
        return m_Data.m_Type;
    }

    /// <summary>
    /// Gets the target progress required to complete quest.
    /// </summary>
    /// <returns>The progress target.</returns>
    public int GetProgressTarget()
    {
        // The target and reward tables are indexed by the quest type's integer value, so they must
        // have an entry for every type that can be issued.
        return GlobalDefines.DAILY_QUEST_TARGET[(int)m_Data.m_Type];
    }

    /// <summary>
    /// Gets the current progress on the quest.
    /// </summary>
    /// <returns>The progress.</returns>
    public int GetProgress()
    {
        return m_Data.m_Progress;
    }

    /// <summary>
    /// Returns true if the quest is active; otherwise false if completed or blank
    /// </summary>
    /// <returns><c>true</c>, if active was ised, <c>false</c> otherwise.</returns>
    public bool IsActive()
    {
        // Once progress reaches the target the quest stops being active and counts as complete.
        // None is neither active nor complete.
        return m_Data.m_Type != DailyQuestType.None && GetProgress() < GetProgressTarget();
    }

    /// <summary>
    /// Returns true if the quest has been completed.
    /// </summary>
    /// <returns><c>true</c>, if complete was ised, <c>false</c> otherwise.</returns>
    public bool IsComplete()
    {
        return m_Data.m_Type != DailyQuestType.None && GetProgress() >= GetProgressTarget();
    }

    /// <summary>
    /// Determines whether this instance is blank.
    /// </summary>
    /// <returns><c>true</c> if this instance is blank; otherwise, <c>false</c>.</returns>
    public bool IsBlank()
    {
        return m_Data.m_Type == DailyQuestType.None;
    }

    /// <summary>
    /// Increments quest progress.
    /// </summary>
    public void IncrementProgress()
    {
        // Nothing caps progress here, so it can pass the target. Completion only checks progress
        // >= target.
        ++m_Data.m_Progress;
    }

    /// <summary>
    /// Collects quest reward if completed.
    /// </summary>
    /// <returns>The gold multiplier count if true, else 0.</returns>
    public int CollectReward()
    {
        if(IsComplete())
        {
            // track this
            MetricsManager.DailyQuestCompleted(m_Data.m_Type);

            // The reward is read before Collect() because Collect changes the save data.
            int reward = GlobalDefines.DAILY_QUEST_REWARD[(int)m_Data.m_Type];

            m_Data.Collect();

            NotificationManager.UpdateDailyQuestNotifications();

            return reward;
        }

        return 0;
    }

    /// <summary>
    /// Cancel this quest.
    /// </summary>
    public void Cancel()
    {
        // Only an unfinished quest can be cancelled, so a completed quest keeps its uncollected
        // reward.
        if(IsActive())
        {
            m_Data.Cancel();
        }
    }

    /// <summary>
    /// Gets the day number the quest was issued.
    /// </summary>
    /// <returns>The day issued.</returns>
    public long GetDayIssued()
    {
        return m_Data.m_DayIssued;
    }

    /// <summary>
    /// Creates the daily quest.
    /// </summary>
    /// <returns><c>true</c>, if daily quest was created, <c>false</c> if a quest already exists.</returns>
    public bool CreateQuest()
    {
        // Only a blank slot gets a new quest, so an existing quest is never overwritten.
        if(IsBlank())
        {
            m_Data.Reset();

            DailyQuestType quest = DailyQuestType.None;

            // retry until we have a valid quest. We exclude quests that are already active
            do
            {
                // Random.Range with ints excludes the upper bound, so types 1 to 13 can be picked
                // and None (0) never is. If every candidate type is already active, this loop
                // never ends.
                quest = (DailyQuestType)UnityEngine.Random.Range(1, 14);
            }
            while (DailyQuestManager.IsQuestAlreadyActive(quest));

            m_Data.m_Type = quest;
            m_Data.m_DayIssued = DailyQuestManager.GetCurrentQuestDay();

            return true;
        }

        return false;
    }
}
