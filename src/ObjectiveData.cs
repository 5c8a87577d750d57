/*
 * Supplies the objectives for the level the player has selected, which it reads from persistent
 * data. Campaign 1 levels look up a fixed static table by level number and reset each stored
 * objective before returning the shared array. Online mode builds a fresh array with one objective
 * on every call. Any other mode or campaign, or a level past the end of the table, yields null, so
 * callers must handle a missing list.
 */
using System;
using UnityEngine;

public static class ObjectiveData
{
	/// <summary>
	/// The outer index is the selected level number, so row 1 holds the objectives for level 1 and
	/// row 18 holds those for level 18. Row 0 holds only time quotas and has no text keys. Within a
	/// row, the first argument numbers the objectives from 1 in order. These Objective instances
	/// are created once and reused every time a level is played, which is why GetObjectivesForLevel
	/// resets them.
	/// </summary>
	private static Objective[][] m_CampaignObjectives = new Objective[][]
	{
		new Objective[]
		{
			new Objective(1, Objective.Type.TimeQuota, string.Empty, 5, string.Empty, 0, false),
			new Objective(2, Objective.Type.TimeQuota, string.Empty, 11, string.Empty, 0, false),
			new Objective(3, Objective.Type.TimeQuota, string.Empty, 19, string.Empty, 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectPowered, "MinerObjective", 0, "Campaign1Level1Objective1", 0, false),
			new Objective(2, Objective.Type.EnemyKillQuota, string.Empty, 1, "Campaign1Level1Objective2", 0, true),
			new Objective(3, Objective.Type.StructureUpgraded, "MinerObjective", 1, "Campaign1Level1Objective3", 0, false),
			new Objective(4, Objective.Type.EnemyKillQuota, string.Empty, 3, "Campaign1Level1Objective4", 0, true)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.MiningQuota, string.Empty, 500, "Campaign1Level2Objective1", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectPowered, "ShipyardObjective", 0, "Campaign1Level3Objective1", 0, false),
			new Objective(2, Objective.Type.BuildFriendlyShipsQuota, string.Empty, 4, "Campaign1Level3Objective2", 0, false),
			new Objective(3, Objective.Type.EnemyKillQuota, string.Empty, 30, "Campaign1Level3Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectPowered, "RepairStationObjective", 0, "Campaign1Level4Objective1", 0, false),
			new Objective(2, Objective.Type.TimeQuota, string.Empty, 120, "Campaign1Level4Objective2", 0, false),
			new Objective(3, Objective.Type.TimeQuota, string.Empty, 300, "Campaign1Level4Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.TimeQuota, string.Empty, 480, "Campaign1Level5Objective1", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.EnemyKillQuota, string.Empty, 100, "Campaign1Level6Objective1", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.MiningQuota, string.Empty, 3000, "Campaign1Level7Objective1", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.TimeQuota, string.Empty, 600, "Campaign1Level8Objective1", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectDestroyed, "EnemyStationObjective", 0, "Campaign1Level9Objective1", 0, false),
			new Objective(2, Objective.Type.TimeQuota, string.Empty, 300, "Campaign1Level9Objective2", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectPowered, "RefineryObjective", 0, "Campaign1Level10Objective1", 0, false),
			new Objective(2, Objective.Type.MiningQuota, string.Empty, 5000, "Campaign1Level10Objective2", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectPowered, "BeamTurretObjective", 0, "Campaign1Level11Objective1", 0, false),
			new Objective(2, Objective.Type.ObjectProtectedTime, "BeamTurretObjective", 600, "Campaign1Level11Objective2", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.TimeQuota, string.Empty, 120, "Campaign1Level12Objective1", 0, true),
			new Objective(2, Objective.Type.EnemyKillQuota, string.Empty, 10, "Campaign1Level12Objective2", 0, true),
			new Objective(3, Objective.Type.EnemyKillQuota, string.Empty, 80, "Campaign1Level12Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectDestroyed, "EnemyStationObjective", 0, "Campaign1Level13Objective1", 0, false),
			new Objective(2, Objective.Type.TimeQuota, string.Empty, 600, "Campaign1Level13Objective2", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.EnemyKillQuota, string.Empty, 15, "Campaign1Level14Objective1", 0, true),
			new Objective(2, Objective.Type.EnemyKillQuota, string.Empty, 1, "Campaign1Level14Objective2", 0, true),
			new Objective(3, Objective.Type.ObjectProtectedMining, "RailgunTurretObjective", 6000, "Campaign1Level14Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.TimeQuota, string.Empty, 120, "Campaign1Level15Objective1", 0, true),
			new Objective(2, Objective.Type.MiningQuota, string.Empty, 5000, "Campaign1Level15Objective2", 0, false),
			new Objective(3, Objective.Type.TimeQuota, string.Empty, 600, "Campaign1Level15Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.EnemyKillQuota, string.Empty, 20, "Campaign1Level16Objective1", 0, true),
			new Objective(2, Objective.Type.EnemyKillQuota, string.Empty, 1, "Campaign1Level16Objective2", 6, true),
			new Objective(3, Objective.Type.TimeQuota, string.Empty, 480, "Campaign1Level16Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.EnemyKillQuota, string.Empty, 20, "Campaign1Level17Objective1", 0, true),
			new Objective(2, Objective.Type.TimeQuota, string.Empty, 300, "Campaign1Level17Objective2", 0, false),
			new Objective(3, Objective.Type.TimeQuota, string.Empty, 600, "Campaign1Level17Objective3", 0, false)
		},
		new Objective[]
		{
			new Objective(1, Objective.Type.ObjectDestroyed, "EnemyMainStation", 0, "Campaign1Level18Objective1", 0, false)
		}
	};
	
	/// <summary>
	/// Reads the mode, campaign and level from PersistentDataManager. For campaign levels it
	/// returns the stored array itself rather than a copy, so any changes a caller makes to those
	/// objectives stay in the table until the next reset.
	/// </summary>
	public static Objective[] GetObjectivesForLevel()
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		// Stays null unless one of the branches below matches.
		Objective[] objectives = null;
		if (persistentData.SelectedGameModeGet() == GameMode.Campaign && persistentData.SelectedCampaignGet() == 1)
		{
			int level = persistentData.SelectedLevelGet();
			// This checks only the upper bound. With 19 rows, levels 0 through 18 find a row,
			// while level 19 or above skips this block and returns null.
			if (level < m_CampaignObjectives.GetLength(0))
			{
				// Guards against a null row. Every row shown is filled, so this matters only if a
				// null entry is added to the table.
				if (m_CampaignObjectives[level] != null)
				{
					foreach (Objective objective in m_CampaignObjectives[level])
					{
						// The reset runs before the array is handed out, because earlier calls for
						// this level returned these same instances.
						objective.Reset();
					}
				}
				// This is assigned outside the null check, so a null row gives a null result.
				objectives = m_CampaignObjectives[level];
			}
		}
		else if (persistentData.SelectedGameModeGet() == GameMode.Online)
		{
			// Online games do not depend on the selected level. A new array and objective are
			// built on each call, so no reset is needed and nothing is shared between calls.
			objectives = new Objective[1];
			objectives[0] = new Objective(1, Objective.Type.MineAllAsteroids, string.Empty, 0, "OnlineGameObjective1", 0, false);
		}
		return objectives;
	}
}
