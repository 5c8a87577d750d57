using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything the player keeps between runs, saved as JSON by PersistentDataManager (public
/// fields only). Campaign progress is kept per campaign, difficulty and level; structures and
/// station abilities are first unlocked by campaign rewards, then purchased with bucks in the
/// engineering bay.
/// </summary>
[Serializable]
public class PersistentData
{
	public int m_SpaceBucks = 0;
	public int m_SpaceGems = 0;

	// "campaign/difficulty/level" of each level won at that difficulty
	public List<string> m_CompletedLevels = new List<string>();
	// "campaign/level" of each level bought with bucks
	public List<string> m_PurchasedLevels = new List<string>();
	public List<int> m_PurchasedCampaigns = new List<int>();
	public bool m_AllLevelsUnlocked = false;

	// CampaignData never rewards the station, the power node or the EMP, so they are owned from
	// the start (and cost nothing in GlobalDefines).
	public List<StructureType> m_UnlockedStructures = new List<StructureType> { StructureType.SpaceStation, StructureType.PowerNode };
	public List<StructureType> m_PurchasedStructures = new List<StructureType> { StructureType.SpaceStation, StructureType.PowerNode };
	public List<StationAbilityType> m_UnlockedStationAbilities = new List<StationAbilityType> { StationAbilityType.EMP };
	public List<StationAbilityType> m_PurchasedStationAbilities = new List<StationAbilityType> { StationAbilityType.EMP };

	public List<int> m_UnlockedEndlessMaps = new List<int>();
	// Best mining percent by "map/difficulty"
	public Dictionary<string, int> m_EndlessBestMiningPercent = new Dictionary<string, int>();

	public int[] m_PersistentUpgradeLevels = new int[GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX.Length];

	// The prologue (level 0) comes first, at Normal.
	public int m_SelectedCampaign = 1;
	public int m_SelectedLevel = 0;
	public Difficulty m_SelectedDifficulty = Difficulty.Normal;
	public GameMode m_SelectedGameMode = GameMode.Campaign;

	public DailyQuestSaveData[] m_DailyQuests = new DailyQuestSaveData[] { new DailyQuestSaveData(), new DailyQuestSaveData(), new DailyQuestSaveData() };
	public bool m_DailyQuestSystemActive = false;
	// Quest days as DailyQuestManager counts them; 0 means never.
	public long m_DailyQuestLastCheckedDay = 0;
	public long m_DailyQuestLastCanceledDay = 0;
	// Notification ids below 0 mean none is scheduled.
	public int m_DailyQuestNotificationID = -1;

	public TimedRewardSaveData m_TimedReward = new TimedRewardSaveData();
	public int m_TimedRewardNotificationID = -1;

	// The result of the last level, kept until the battle report pays it.
	public bool m_RewardsPending = false;
	public int m_RewardsCampaign;
	public int m_RewardsLevel;
	public bool m_RewardsSuccess;
	public GameMode m_RewardsGameMode;
	public Difficulty m_RewardsDifficulty;
	public int m_RewardsCrystalsMined;
	public int m_RewardsMinedPercent;
	public int m_RewardsEnemiesKilled;
	public int m_RewardsTotalSeconds;
	public int m_RewardsEnemyKillBucks;

	// Mixer levels in decibels: 0 is full volume.
	public float m_VolumeMusic = 0f;
	public float m_VolumeSFX = 0f;
	public float m_VolumeVoice = 0f;

	/********/

	private static string LevelKey(int campaign, int difficulty, int level)
	{
		return campaign + "/" + difficulty + "/" + level;
	}

	private static string PairKey(int a, int b)
	{
		return a + "/" + b;
	}

	// Campaign

	/// <summary>
	/// A level won at a harder difficulty counts as won at the easier ones too, so the prologue
	/// played at Normal is complete for CampaignLevelIsComplete(1, 0, 0).
	/// </summary>
	public bool CampaignLevelIsComplete(int campaign, int difficulty, int level)
	{
		for (int d = Math.Max(difficulty, 0); d <= (int)Difficulty.Psycho; d++)
		{
			if (m_CompletedLevels.Contains(LevelKey(campaign, d, level)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Marks the selected level won at the selected difficulty. True the first time.
	/// </summary>
	public bool CampaignLevelSetCurrentComplete()
	{
		string key = LevelKey(m_SelectedCampaign, (int)m_SelectedDifficulty, m_SelectedLevel);
		if (m_CompletedLevels.Contains(key))
		{
			return false;
		}
		m_CompletedLevels.Add(key);
		return true;
	}

	/// <summary>
	/// The prologue and level 1 are open on every difficulty; any other level opens when the one
	/// before it is won at that difficulty.
	/// </summary>
	public bool CampaignLevelIsUnlocked(int campaign, int difficulty, int level)
	{
		if (level < 0 || level > GlobalDefines.CAMPAIGN_NUM_LEVELS)
		{
			return false;
		}
		return GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || m_AllLevelsUnlocked || level <= 1
			|| CampaignLevelIsComplete(campaign, difficulty, level - 1);
	}

	/// <summary>
	/// Same as unlocked: a level button must show before purchase, since buying starts from it.
	/// </summary>
	public bool CampaignLevelIsAvailable(int campaign, int difficulty, int level)
	{
		return CampaignLevelIsUnlocked(campaign, difficulty, level);
	}

	public bool CampaignLevelIsPurchased(int campaign, int level)
	{
		return level <= GlobalDefines.IAP_CAMPAIGN_NUM_FREE_LEVELS || GlobalDefines.DEBUG_PURCHASE_ALL_LEVELS
			|| CampaignIsPurchased(campaign) || m_PurchasedLevels.Contains(PairKey(campaign, level));
	}

	public void CampaignLevelSetPurchased(int campaign, int level)
	{
		if (!m_PurchasedLevels.Contains(PairKey(campaign, level)))
		{
			m_PurchasedLevels.Add(PairKey(campaign, level));
		}
	}

	public bool CampaignIsPurchased(int campaign)
	{
		return m_PurchasedCampaigns.Contains(campaign);
	}

	public void CampaignSetPurchased(int campaign)
	{
		if (!CampaignIsPurchased(campaign))
		{
			m_PurchasedCampaigns.Add(campaign);
		}
	}

	/// <summary>
	/// Complete when levels 1 to CAMPAIGN_NUM_LEVELS are all won at this difficulty (or harder).
	/// </summary>
	public bool CampaignDifficultyIsComplete(int campaign, int difficulty)
	{
		return CampaignDifficultyGetProgressPercent(campaign, difficulty) >= 100;
	}

	public int CampaignDifficultyGetProgressPercent(int campaign, int difficulty)
	{
		int numComplete = 0;
		for (int level = 1; level <= GlobalDefines.CAMPAIGN_NUM_LEVELS; level++)
		{
			if (CampaignLevelIsComplete(campaign, difficulty, level))
			{
				numComplete++;
			}
		}
		return numComplete * 100 / GlobalDefines.CAMPAIGN_NUM_LEVELS;
	}

	// Endless maps

	public bool EndlessMapIsUnlocked(int map)
	{
		return GlobalDefines.DEBUG_UNLOCK_ALL_ENDLESS_MAPS || m_UnlockedEndlessMaps.Contains(map);
	}

	/// <summary>
	/// True if the map was not unlocked before.
	/// </summary>
	public bool EndlessMapSetUnlocked(int map)
	{
		if (m_UnlockedEndlessMaps.Contains(map))
		{
			return false;
		}
		m_UnlockedEndlessMaps.Add(map);
		return true;
	}

	public int EndlessMapGetBestMiningPercent(int map, int difficulty)
	{
		int percent;
		return m_EndlessBestMiningPercent.TryGetValue(PairKey(map, difficulty), out percent) ? percent : 0;
	}

	/// <summary>
	/// Keeps the percent only if it beats the best so far; true then.
	/// </summary>
	public bool EndlessMapSetBestMiningPercent(int percent, int map, int difficulty)
	{
		if (percent > EndlessMapGetBestMiningPercent(map, difficulty))
		{
			m_EndlessBestMiningPercent[PairKey(map, difficulty)] = percent;
			return true;
		}
		return false;
	}

	// Structures and station abilities

	public bool StructureIsUnlocked(StructureType type)
	{
		return GlobalDefines.DEBUG_UNLOCK_ALL_STRUCTURES || m_UnlockedStructures.Contains(type);
	}

	/// <summary>
	/// True if the structure was not unlocked before.
	/// </summary>
	public bool StructureSetUnlocked(StructureType type)
	{
		if (m_UnlockedStructures.Contains(type))
		{
			return false;
		}
		m_UnlockedStructures.Add(type);
		return true;
	}

	public bool StructureIsPurchased(StructureType type)
	{
		return GlobalDefines.DEBUG_PURCHASE_ALL_STRUCTURES || m_PurchasedStructures.Contains(type);
	}

	/// <summary>
	/// Records a purchase (the engineering bay takes the bucks). Only an unlocked structure can be
	/// bought; true if newly bought.
	/// </summary>
	public bool StructureSetPurchased(StructureType type)
	{
		if (!StructureIsUnlocked(type) || m_PurchasedStructures.Contains(type))
		{
			return false;
		}
		m_PurchasedStructures.Add(type);
		return true;
	}

	/// <summary>
	/// New research: unlocked but not yet bought.
	/// </summary>
	public int StructureGetNumPurchasable()
	{
		int numPurchasable = 0;
		for (StructureType type = StructureType.SpaceStation; type < StructureType.Max; type++)
		{
			if (StructureIsUnlocked(type) && !StructureIsPurchased(type))
			{
				numPurchasable++;
			}
		}
		return numPurchasable;
	}

	public bool StationAbilityIsUnlocked(StationAbilityType type)
	{
		return GlobalDefines.DEBUG_UNLOCK_ALL_STATION_ABILITIES || m_UnlockedStationAbilities.Contains(type);
	}

	public bool StationAbilitySetUnlocked(StationAbilityType type)
	{
		if (m_UnlockedStationAbilities.Contains(type))
		{
			return false;
		}
		m_UnlockedStationAbilities.Add(type);
		return true;
	}

	public bool StationAbilityIsPurchased(StationAbilityType type)
	{
		return GlobalDefines.DEBUG_PURCHASE_ALL_STATION_ABILITIES || m_PurchasedStationAbilities.Contains(type);
	}

	public bool StationAbilitySetPurchased(StationAbilityType type)
	{
		if (!StationAbilityIsUnlocked(type) || m_PurchasedStationAbilities.Contains(type))
		{
			return false;
		}
		m_PurchasedStationAbilities.Add(type);
		return true;
	}

	public int StationAbilityGetNumPurchasable()
	{
		int numPurchasable = 0;
		for (StationAbilityType type = StationAbilityType.EMP; type <= StationAbilityType.Nova; type++)
		{
			if (StationAbilityIsUnlocked(type) && !StationAbilityIsPurchased(type))
			{
				numPurchasable++;
			}
		}
		return numPurchasable;
	}

	/// <summary>
	/// Debug: opens every structure, ability, endless map and campaign level (buying is still
	/// needed).
	/// </summary>
	public void UnlockEverything()
	{
		for (StructureType type = StructureType.SpaceStation; type < StructureType.Max; type++)
		{
			StructureSetUnlocked(type);
		}
		StationAbilitySetUnlocked(StationAbilityType.EMP);
		StationAbilitySetUnlocked(StationAbilityType.Nova);
		for (int map = 1; map <= GlobalDefines.ENDLESS_NUM_LEVELS; map++)
		{
			EndlessMapSetUnlocked(map);
		}
		m_AllLevelsUnlocked = true;
	}

	// Persistent upgrades

	public int PersistentUpgradeGetLevel(int upgrade)
	{
		return m_PersistentUpgradeLevels[upgrade];
	}

	/// <summary>
	/// Level times the per-level effect: a fraction added to the base value (x + x * effect), or
	/// a count for the count-type upgrades, whose effect per level is 1.
	/// </summary>
	public float PersistentUpgradeGetEffect(int upgrade)
	{
		return m_PersistentUpgradeLevels[upgrade] * GlobalDefines.PERSISTENT_UPGRADE_EFFECT_PER_LEVEL[upgrade];
	}

	/// <summary>
	/// One level up (the engineering bay takes the bucks). False at the level cap.
	/// </summary>
	public bool PersistentUpgradeIncreaseLevel(int upgrade)
	{
		if (m_PersistentUpgradeLevels[upgrade] >= GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[upgrade])
		{
			return false;
		}
		m_PersistentUpgradeLevels[upgrade]++;
		return true;
	}

	// Currency

	public void SpaceBucksAdd(int amount)
	{
		m_SpaceBucks += amount;
	}

	public int SpaceBucksGet()
	{
		return GlobalDefines.DEBUG_NUFF_SPACE_BUCKS ? Math.Max(m_SpaceBucks, 999999) : m_SpaceBucks;
	}

	/// <summary>
	/// False, with nothing taken, if the player has too few bucks.
	/// </summary>
	public bool SpaceBucksRemove(int amount)
	{
		if (GlobalDefines.DEBUG_NUFF_SPACE_BUCKS)
		{
			return true;
		}
		if (amount > m_SpaceBucks)
		{
			return false;
		}
		m_SpaceBucks -= amount;
		return true;
	}

	public void SpaceGemsAdd(int amount)
	{
		m_SpaceGems += amount;
	}

	public int SpaceGemsGet()
	{
		return m_SpaceGems;
	}

	public bool SpaceGemsRemove(int amount)
	{
		if (amount > m_SpaceGems)
		{
			return false;
		}
		m_SpaceGems -= amount;
		return true;
	}

	// Selection

	public int SelectedCampaignGet()
	{
		return m_SelectedCampaign;
	}

	public int SelectedLevelGet()
	{
		return m_SelectedLevel;
	}

	public void SelectedLevelSet(int level)
	{
		m_SelectedLevel = level;
	}

	public Difficulty SelectedDifficultyGet()
	{
		return m_SelectedDifficulty;
	}

	public void SelectedDifficultySet(Difficulty difficulty)
	{
		m_SelectedDifficulty = difficulty;
	}

	public GameMode SelectedGameModeGet()
	{
		return m_SelectedGameMode;
	}

	public void SelectedGameModeSet(GameMode mode)
	{
		m_SelectedGameMode = mode;
	}

	// Daily quests

	public DailyQuestSaveData[] DailyQuestGetData()
	{
		return m_DailyQuests;
	}

	public bool DailyQuestSystemIsActive()
	{
		return m_DailyQuestSystemActive;
	}

	public void DailyQuestSystemActivate()
	{
		m_DailyQuestSystemActive = true;
	}

	public long DailyQuestGetLastCheckedDay()
	{
		return m_DailyQuestLastCheckedDay;
	}

	public void DailyQuestUpdateLastCheckedDay()
	{
		m_DailyQuestLastCheckedDay = DailyQuestManager.GetCurrentQuestDay();
	}

	public long DailyQuestGetLastCanceledDay()
	{
		return m_DailyQuestLastCanceledDay;
	}

	public void DailyQuestUpdateLastCanceledDay()
	{
		m_DailyQuestLastCanceledDay = DailyQuestManager.GetCurrentQuestDay();
	}

	public int DailyQuestGetNotificationID()
	{
		return m_DailyQuestNotificationID;
	}

	public void DailyQuestSetNotificationID(int id)
	{
		m_DailyQuestNotificationID = id;
	}

	public void DailyQuestClearNotificationID()
	{
		m_DailyQuestNotificationID = -1;
	}

	// Timed reward

	public TimedRewardSaveData TimedRewardGetData()
	{
		return m_TimedReward;
	}

	public int TimedRewardGetNotificationID()
	{
		return m_TimedRewardNotificationID;
	}

	public void TimedRewardSetNotificationID(int id)
	{
		m_TimedRewardNotificationID = id;
	}

	public void TimedRewardClearNotificationID()
	{
		m_TimedRewardNotificationID = -1;
	}

	// Level rewards

	/// <summary>
	/// Records the result of the level that just ended, from the in-level managers, for the
	/// battle report. Only Endless and Protect pay for kills (ENDLESS_REWARDS_BUCKS_ENEMY_KILLS_MULTI
	/// per enemy type); the report adds the level, crystal, mode and difficulty bucks itself.
	/// </summary>
	public void RewardsSetForCurrentLevel(bool bSuccess)
	{
		m_RewardsPending = true;
		m_RewardsCampaign = m_SelectedCampaign;
		m_RewardsLevel = m_SelectedLevel;
		m_RewardsSuccess = bSuccess;
		m_RewardsGameMode = m_SelectedGameMode;
		m_RewardsDifficulty = m_SelectedDifficulty;

		float crystalMined = PlayerManager.GetCrystalMinedTotal();
		float crystalTotal = AsteroidManager.GetAsteroidTotalLevelStartingCrystal();
		m_RewardsCrystalsMined = (int)crystalMined;
		m_RewardsMinedPercent = crystalTotal > 0f ? Mathf.Clamp((int)(crystalMined * 100f / crystalTotal), 0, 100) : 0;
		m_RewardsEnemiesKilled = PlayerManager.GetEnemiesKilledTotal();
		m_RewardsTotalSeconds = (int)PlayerManager.GetTotalTime();

		float killBucks = 0f;
		if (m_SelectedGameMode == GameMode.Endless || m_SelectedGameMode == GameMode.Protect)
		{
			for (int type = (int)EnemyType.Fighter; type <= (int)EnemyType.MotherShip; type++)
			{
				killBucks += PlayerManager.GetEnemiesKilledType((EnemyType)type) * GlobalDefines.ENDLESS_REWARDS_BUCKS_ENEMY_KILLS_MULTI[type];
			}
		}
		m_RewardsEnemyKillBucks = (int)killBucks;
	}

	/// <summary>
	/// False when no level result is waiting. Nothing in a level drops bucks, and gems picked up
	/// are credited at once (Pickup.Collect), so the collected bucks and gems are 0.
	/// </summary>
	public bool RewardsGet(out int campaign, out int level, out bool bSuccess, out GameMode mode, out Difficulty difficulty,
		out int crystalsMined, out int minedPercent, out int enemiesKilled, out int totalSeconds,
		out int bucksReward, out int bucksBonusReward, out int gemsReward)
	{
		campaign = m_RewardsCampaign;
		level = m_RewardsLevel;
		bSuccess = m_RewardsSuccess;
		mode = m_RewardsGameMode;
		difficulty = m_RewardsDifficulty;
		crystalsMined = m_RewardsCrystalsMined;
		minedPercent = m_RewardsMinedPercent;
		enemiesKilled = m_RewardsEnemiesKilled;
		totalSeconds = m_RewardsTotalSeconds;
		bucksReward = 0;
		bucksBonusReward = m_RewardsEnemyKillBucks;
		gemsReward = 0;
		return m_RewardsPending;
	}

	public void RewardsClear()
	{
		m_RewardsPending = false;
	}

	// Volumes

	public float VolumeMusicGet()
	{
		return m_VolumeMusic;
	}

	public void VolumeMusicSet(float vol)
	{
		m_VolumeMusic = vol;
	}

	public float VolumeSFXGet()
	{
		return m_VolumeSFX;
	}

	public void VolumeSFXSet(float vol)
	{
		m_VolumeSFX = vol;
	}

	public float VolumeVoiceGet()
	{
		return m_VolumeVoice;
	}

	public void VolumeVoiceSet(float vol)
	{
		m_VolumeVoice = vol;
	}
}
