/*
 * Gives the tests a reset engine, its own empty save folder and a list that collects every log
 * line. The tests then check PersistentData both through the save file and in memory. The first
 * test writes many kinds of values and saves. It then switches the save path to an empty folder to
 * get defaults, switches back to reload from disk, and finally resets. The second test works on a
 * bare PersistentData to check how campaign levels unlock, complete and are bought per difficulty
 * and per level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// In-process set-up shared by the rule tests: a clean engine, a fresh save folder, the log kept.
public static class InProcess
{
	public static string NewDir()
	{
		// A new GUID on every call gives each test a folder that no earlier run has written to.
		string dir = Path.Combine(Path.GetTempPath(), "game-rule-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static List<string> Fresh()
	{
		// Reset comes first so no engine state from an earlier test survives; then the save path
		// points at the new empty folder, and each log line is appended to the returned list.
		EngineHost.Reset();
		EngineHost.PersistentDataPath = NewDir();
		List<string> log = new List<string>();
		EngineHost.Log = log.Add;
		return log;
	}
}

// The save file and the rules of PersistentData.
public class SaveDataTests
{
	[Fact]
	public void SaveSurvivesAFreshLoadAndResetStartsOver()
	{
		InProcess.Fresh();
		string first = EngineHost.PersistentDataPath;
		PersistentData data = PersistentDataManager.GetData();
		data.SpaceBucksAdd(1234);
		data.SpaceGemsAdd(56);
		data.SelectedLevelSet(3);
		data.SelectedDifficultySet(Difficulty.Hard);
		data.CampaignLevelSetCurrentComplete();
		data.StructureSetUnlocked(StructureType.LaserTurret);
		data.StructureSetPurchased(StructureType.LaserTurret);
		data.StructureSetUnlocked(StructureType.Miner);
		data.PersistentUpgradeIncreaseLevel((int)PersistentUpgradeType.Miner_Speed);
		data.EndlessMapSetBestMiningPercent(70, 2, 1);
		data.DailyQuestGetData()[1].m_Type = DailyQuestType.EnemyKills;
		data.DailyQuestGetData()[1].m_Progress = 4;
		data.TimedRewardGetData().m_TimeIssued = 123456789L;
		data.VolumeMusicSet(-20f);
		PersistentDataManager.Save();
		// The save is written as save.json in the folder that PersistentDataPath names at the time
		// of saving.
		Assert.True(File.Exists(Path.Combine(first, "save.json")));

		// Another folder has no save: defaults, not the data in memory.
		EngineHost.PersistentDataPath = InProcess.NewDir();
		Assert.Equal(0, PersistentDataManager.GetData().SpaceBucksGet());

		EngineHost.PersistentDataPath = first;
		PersistentData loaded = PersistentDataManager.GetData();
		// A different instance shows that the values below were read back from the file, not kept
		// in memory.
		Assert.NotSame(data, loaded);
		Assert.Equal(1234, loaded.SpaceBucksGet());
		Assert.Equal(56, loaded.SpaceGemsGet());
		Assert.Equal(Difficulty.Hard, loaded.SelectedDifficultyGet());
		// The completion was recorded for campaign 1, level 3, at Hard, the level and difficulty
		// selected before saving.
		Assert.True(loaded.CampaignLevelIsComplete(1, (int)Difficulty.Hard, 3));
		Assert.True(loaded.StructureIsPurchased(StructureType.LaserTurret));
		Assert.True(loaded.StructureIsUnlocked(StructureType.Miner));
		// Unlocking and buying are separate flags, and the miner was only unlocked.
		Assert.False(loaded.StructureIsPurchased(StructureType.Miner));
		Assert.Equal(1, loaded.PersistentUpgradeGetLevel((int)PersistentUpgradeType.Miner_Speed));
		Assert.Equal(70, loaded.EndlessMapGetBestMiningPercent(2, 1));
		Assert.Equal(DailyQuestType.EnemyKills, loaded.DailyQuestGetData()[1].m_Type);
		Assert.Equal(4, loaded.DailyQuestGetData()[1].m_Progress);
		Assert.Equal(123456789L, loaded.TimedRewardGetData().m_TimeIssued);
		Assert.Equal(-20f, loaded.VolumeMusicGet());

		// Reset starts over and saves the defaults.
		PersistentDataManager.Reset();
		// The detour through an empty folder forces the next GetData on the first folder to read
		// its file. The zero balance there shows the reset wrote the defaults over save.json.
		EngineHost.PersistentDataPath = InProcess.NewDir();
		PersistentDataManager.GetData();
		EngineHost.PersistentDataPath = first;
		Assert.Equal(0, PersistentDataManager.GetData().SpaceBucksGet());
		Assert.False(PersistentDataManager.GetData().StructureIsUnlocked(StructureType.Miner));
	}

	[Fact]
	public void CampaignLevelsUnlockPerDifficultyAndAreBoughtPerLevel()
	{
		// The object is created without the manager, so nothing in this test touches the disk.
		PersistentData data = new PersistentData();
		int normal = (int)Difficulty.Normal;
		// The prologue and level 1 are open everywhere; level 2 waits for level 1 at that difficulty.
		Assert.True(data.CampaignLevelIsUnlocked(1, (int)Difficulty.Psycho, 1));
		Assert.False(data.CampaignLevelIsUnlocked(1, normal, 2));
		// The level one past the last campaign level stays locked.
		Assert.False(data.CampaignLevelIsUnlocked(1, normal, GlobalDefines.CAMPAIGN_NUM_LEVELS + 1));

		data.SelectedLevelSet(1);
		data.SelectedDifficultySet(Difficulty.Normal);
		Assert.True(data.CampaignLevelSetCurrentComplete());
		// A second win at the same level and difficulty returns false, so only the first win
		// reports a change.
		Assert.False(data.CampaignLevelSetCurrentComplete());
		Assert.True(data.CampaignLevelIsUnlocked(1, normal, 2));
		// A win at Normal also opens level 2 at Easy but not at Hard, and only in campaign 1.
		Assert.True(data.CampaignLevelIsUnlocked(1, (int)Difficulty.Easy, 2));
		Assert.False(data.CampaignLevelIsUnlocked(1, (int)Difficulty.Hard, 2));
		Assert.False(data.CampaignLevelIsUnlocked(1, normal, 3));
		Assert.False(data.CampaignLevelIsUnlocked(2, normal, 2));

		// A difficulty is complete when levels 1..CAMPAIGN_NUM_LEVELS are won at it or harder.
		for (int level = 2; level <= GlobalDefines.CAMPAIGN_NUM_LEVELS; level++)
		{
			// The difficulty is checked before each win, so it stays incomplete until the last
			// level is won.
			Assert.False(data.CampaignDifficultyIsComplete(1, normal));
			data.SelectedLevelSet(level);
			data.CampaignLevelSetCurrentComplete();
		}
		Assert.True(data.CampaignDifficultyIsComplete(1, normal));
		Assert.True(data.CampaignDifficultyIsComplete(1, (int)Difficulty.Easy));
		Assert.False(data.CampaignDifficultyIsComplete(1, (int)Difficulty.Hard));

		// Levels up to IAP_CAMPAIGN_NUM_FREE_LEVELS are free; the rest are bought one by one.
		int firstPaid = GlobalDefines.IAP_CAMPAIGN_NUM_FREE_LEVELS + 1;
		// With F free levels, level F is owned without buying and level F + 1 is not.
		Assert.True(data.CampaignLevelIsPurchased(1, firstPaid - 1));
		Assert.False(data.CampaignLevelIsPurchased(1, firstPaid));
		data.CampaignLevelSetPurchased(1, firstPaid);
		Assert.True(data.CampaignLevelIsPurchased(1, firstPaid));
		// Buying marks only that one level, and only in that campaign.
		Assert.False(data.CampaignLevelIsPurchased(1, firstPaid + 1));
		Assert.False(data.CampaignLevelIsPurchased(2, firstPaid));
	}
}
