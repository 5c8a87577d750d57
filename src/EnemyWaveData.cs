/*
 * Supplies the enemy wave list for the level currently being played, from a fixed table of
 * campaign levels. GetWaveDataForLevel reads the selected game mode, campaign and level from the
 * shared persistent data, and uses the level number as an index into the static jagged table
 * m_CampaignWaves. Each row of that table is one level's ordered array of EnemyWave entries. The
 * table has 18 rows, two of which are null, so a null result can mean either "not this campaign or
 * mode", "level past the end of the table" or "level row left empty". Callers get the table's own
 * row arrays back, so they must treat the result as read-only and handle null.
 */
using UnityEngine;

/// <summary>
/// Static holder only: the table is built once when the type is first used and is never rebuilt or
/// changed here.
/// </summary>
public static class EnemyWaveData
{
	/// <summary>
	/// Returns the wave list for the selected level, or null when there is none. The result is the
	/// row array stored in m_CampaignWaves, not a copy. Any change a caller makes to it, or to its
	/// EnemyWave objects, persists for every later call during the run.
	/// </summary>
	public static EnemyWave[] GetWaveDataForLevel()
	{
		// The selection is read fresh on each call, so the returned row follows whatever mode,
		// campaign and level are selected at that moment.
		PersistentData data	= PersistentDataManager.GetData();

		// All three tests must pass: Campaign mode, campaign number 1, and a level index below the
		// row count. Because && short-circuits, the level is only compared once the mode and
		// campaign match. GetLength(0) on this jagged array is its row count, 18, so levels 0 to
		// 17 pass and level 18 or higher falls through to null. Only the upper bound is tested
		// here.
		if(data.SelectedGameModeGet() == GameMode.Campaign && data.SelectedCampaignGet() == 1 && data.SelectedLevelGet() < m_CampaignWaves.GetLength(0))
		{
			// Rows 5 and 15 are null entries, so selecting those levels also returns null even
			// though the bounds check passed. Level 12, for example, returns a two-entry array:
			// ten Fighters at position 280 with time 123.0 and the pause flag set, then one
			// StealthFighter at 240 with time 2.0.
			return m_CampaignWaves[data.SelectedLevelGet()];

		}
		else
		{
			// Reached for any other mode, any campaign other than 1, or a level index of 18 or
			// more.
			return null;
		}
	}

	/// <summary>
	/// One row per campaign level, indexed by level number from 0. Entries keep the constructor's
	/// argument order: type, position, quantity, spawn time, pause-after-spawn. Order within a row
	/// is preserved as written and handed to the caller unchanged. Row sizes vary from 2 to 18
	/// entries, for example 6 for level 0 and 18 for level 8. Inserting or removing a row shifts
	/// every later level's index, so the null placeholders at 5 and 15 must stay in place to keep
	/// later levels aligned.
	/// </summary>
	private static EnemyWave[][] m_CampaignWaves = new EnemyWave[][]
		{
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 320, 5, 1.0f, false),
				new EnemyWave(EnemyType.Fighter, 190, 5, 1.0f, false),
				new EnemyWave(EnemyType.Fighter, 80, 5, 1.0f, false),
				new EnemyWave(EnemyType.Destroyer, 20, 1, 1.0f, false),
				new EnemyWave(EnemyType.Destroyer, 90, 1, 1.0f, false),
				new EnemyWave(EnemyType.BattleShip, 260, 1, 1.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 80, 1, 2.0f, true),
				new EnemyWave(EnemyType.Fighter, 140, 1, 2.0f,false),
				new EnemyWave(EnemyType.Fighter, 40, 2, 7.0f, true)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 200, 1, 20.0f,false),
				new EnemyWave(EnemyType.Fighter, 270, 1, 25.0f,false),
				new EnemyWave(EnemyType.Fighter, 350, 1, 25.0f,false),

				new EnemyWave(EnemyType.Fighter, 40, 2, 45.0f, false),
				new EnemyWave(EnemyType.Fighter, 70, 2, 15.0f, false),
				new EnemyWave(EnemyType.Fighter, 50, 2, 15.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 1, 1, 5.0f, false),

				new EnemyWave(EnemyType.Fighter, 80, 3, 10.0f, false),
				new EnemyWave(EnemyType.Frigate, 280, 2, 10.0f, false),

				new EnemyWave(EnemyType.Fighter, 300, 5, 10.0f, false),
				new EnemyWave(EnemyType.Frigate, 150, 3, 15.0f, false),

				new EnemyWave(EnemyType.Fighter, 200, 10, 15.0f, false)

			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 1, 1, 40.0f, false),
				new EnemyWave(EnemyType.Fighter, 270, 2, 60.0f, false),

				new EnemyWave(EnemyType.Frigate, 100, 2, 15.0f, false),
				new EnemyWave(EnemyType.Fighter, 120, 3, 15.0f, false),

				new EnemyWave(EnemyType.Frigate, 50, 2, 45.0f, false),
				new EnemyWave(EnemyType.Fighter, 170, 4, 15.0f, false)

			},
			null,

			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 300, 3, 80.0f, false),
				new EnemyWave(EnemyType.Frigate, 250, 1, 35.0f, false),

				new EnemyWave(EnemyType.Fighter, 350, 4, 35.0f, false),
				new EnemyWave(EnemyType.Frigate, 200, 2, 45.0f, false),

				new EnemyWave(EnemyType.Fighter, 270, 5, 25.0f, false),
				new EnemyWave(EnemyType.Fighter, 290, 10, 60.0f, false),

				new EnemyWave(EnemyType.Fighter, 250, 10, 20.0f, false),
				new EnemyWave(EnemyType.Fighter, 300, 10, 60.0f, false),

				new EnemyWave(EnemyType.Fighter, 200, 10, 10.0f, false),
				new EnemyWave(EnemyType.Fighter, 270, 15, 45.0f, false),

				new EnemyWave(EnemyType.Fighter, 180, 15, 25.0f, false),
				new EnemyWave(EnemyType.Fighter, 330, 15, 10.0f, true)

			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 0, 2, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 340, 1, 40.0f, false),

				new EnemyWave(EnemyType.Fighter, 200, 4, 45.0f, false),
				new EnemyWave(EnemyType.Frigate, 120, 2, 60.0f, false),

				new EnemyWave(EnemyType.Destroyer, 190, 1, 40.0f, false),
				new EnemyWave(EnemyType.Destroyer, 270, 1, 15.0f, false),
				new EnemyWave(EnemyType.Destroyer, 340, 1, 15.0f, false),

				new EnemyWave(EnemyType.Fighter, 160, 10, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 250, 2, 60.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 45, 2, 50.0f, false),
				new EnemyWave(EnemyType.Fighter, 90, 2, 10.0f, false),
				new EnemyWave(EnemyType.Frigate, 120, 1, 10.0f, false),

				new EnemyWave(EnemyType.Destroyer, 270, 1, 30.0f, false),

				new EnemyWave(EnemyType.Fighter, 0, 3, 15.0f, false),
				new EnemyWave(EnemyType.Fighter, 200, 3, 15.0f, false),
				new EnemyWave(EnemyType.Frigate, 200, 2, 15.0f, false),

				new EnemyWave(EnemyType.Destroyer, 180, 1, 40.0f, false),
				new EnemyWave(EnemyType.Destroyer, 100, 1, 5.0f, false),
				new EnemyWave(EnemyType.Destroyer, 40, 1, 5.0f, false),
				new EnemyWave(EnemyType.Destroyer, 300, 1, 5.0f, false),

				new EnemyWave(EnemyType.Fighter, 280, 5, 45.0f, false),
				new EnemyWave(EnemyType.Fighter, 100, 5, 20.0f, false),
				new EnemyWave(EnemyType.Frigate, 30, 4, 20.0f, false),

				new EnemyWave(EnemyType.Fighter, 250, 5, 20.0f, false),
				new EnemyWave(EnemyType.Destroyer, 90, 1, 10.0f, false),
				new EnemyWave(EnemyType.Destroyer, 270, 1, 10.0f, false),
				new EnemyWave(EnemyType.Fighter, 30, 5, 10.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 100, 2, 60.0f, false),
				new EnemyWave(EnemyType.Fighter, 45, 2, 10.0f, false),
				new EnemyWave(EnemyType.Frigate, 170, 1, 10.0f, false),

				new EnemyWave(EnemyType.Fighter, 90, 4, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 120, 1, 60.0f, false),

				new EnemyWave(EnemyType.Fighter, 120, 3, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 180, 1, 30.0f, false),
				new EnemyWave(EnemyType.Fighter, 180, 5, 10.0f, false),
				new EnemyWave(EnemyType.Frigate, 250, 2, 60.0f, false),

				new EnemyWave(EnemyType.Fighter, 270, 4, 20.0f, false),
				new EnemyWave(EnemyType.Fighter, 300, 3, 20.0f, false),
				new EnemyWave(EnemyType.Frigate, 350, 3, 20.0f, false),
				new EnemyWave(EnemyType.Destroyer, 90, 1, 60.0f, false),
				new EnemyWave(EnemyType.Fighter, 50, 8, 65.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 180, 2, 40.0f, false),
				new EnemyWave(EnemyType.Fighter, 240, 3, 20.0f, false),
				new EnemyWave(EnemyType.Frigate, 280, 1, 40.0f, false),

				new EnemyWave(EnemyType.Destroyer, 160, 1, 30.0f, false),
				new EnemyWave(EnemyType.Fighter, 190, 6, 15.0f, false),

				new EnemyWave(EnemyType.Destroyer, 260, 1, 40.0f, false),
				new EnemyWave(EnemyType.Destroyer, 170, 1, 5.0f, false),
				new EnemyWave(EnemyType.Fighter, 70, 3, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 90, 1, 30.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 170, 1, 30.0f, false),
				new EnemyWave(EnemyType.Destroyer, 40, 1, 30.0f, false),

				new EnemyWave(EnemyType.Fighter, 90, 4, 40.0f, false),
				new EnemyWave(EnemyType.Fighter, 330, 1, 30.0f, false),

				new EnemyWave(EnemyType.Destroyer, 190, 1, 60.0f, false),
				new EnemyWave(EnemyType.Fighter, 270, 5, 15.0f, false),
				new EnemyWave(EnemyType.Fighter, 340, 5, 15.0f, false),

				new EnemyWave(EnemyType.Frigate, 30, 4, 40.0f, false),
				new EnemyWave(EnemyType.Destroyer, 300, 2, 50.0f, false)
			},
			new EnemyWave[]
			{	new EnemyWave(EnemyType.Fighter, 280, 10, 123.0f, true),

				new EnemyWave(EnemyType.StealthFighter, 240, 1, 2.0f, false)
			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 330, 1, 40.0f, false),
				new EnemyWave(EnemyType.Fighter, 260, 1, 10.0f, false),
				new EnemyWave(EnemyType.Fighter, 220, 3, 30.0f, false),
				new EnemyWave(EnemyType.Fighter,   0, 3, 10.0f, false),

				new EnemyWave(EnemyType.Fighter,  20, 3,  5.0f, false),
				new EnemyWave(EnemyType.Frigate, 300, 1,  5.0f, false),

				new EnemyWave(EnemyType.Destroyer, 280, 1, 30.0f, false),
				new EnemyWave(EnemyType.Destroyer, 100, 1, 30.0f, false),

				new EnemyWave(EnemyType.Fighter, 130, 5, 20.0f, false),
				new EnemyWave(EnemyType.Frigate, 150, 3, 5.0f, false),

				new EnemyWave(EnemyType.StealthFighter, 60, 1, 40.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 280, 1, 5.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 330, 1, 5.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 180, 1, 5.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 100, 1, 5.0f, false),

				new EnemyWave(EnemyType.Fighter, 90, 8, 40.0f, false)

			},
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 180, 2, 40.0f, false),
				new EnemyWave(EnemyType.Fighter, 270, 3, 20.0f, false),
				new EnemyWave(EnemyType.Frigate, 300, 2, 40.0f, false),

				new EnemyWave(EnemyType.Destroyer, 80, 1, 60.0f, false),
				new EnemyWave(EnemyType.Destroyer, 50, 1, 10.0f, false),

				new EnemyWave(EnemyType.Fighter, 190, 6, 15.0f, true),
				new EnemyWave(EnemyType.BattleShip, 40, 1, 2.0f, true)
			},
			null,
			new EnemyWave[]
			{
				new EnemyWave(EnemyType.Fighter, 330, 1, 10.0f, false),
				new EnemyWave(EnemyType.Fighter, 260, 1, 10.0f, false),
				new EnemyWave(EnemyType.Fighter, 180, 3, 60.0f, false),
				new EnemyWave(EnemyType.Frigate, 40, 2, 10.0f, false),

				new EnemyWave(EnemyType.Fighter, 300, 3, 50.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 270, 2, 40.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 140, 2,  5.0f, false),
				new EnemyWave(EnemyType.Destroyer, 0, 1, 50.0f, false),

				new EnemyWave(EnemyType.Destroyer, 250, 1, 10.0f, false),
				new EnemyWave(EnemyType.StealthFighter, 270, 2, 50.0f, false),
				new EnemyWave(EnemyType.Destroyer, 0, 2, 5.0f, true),
				new EnemyWave(EnemyType.MotherShip, 300, 1, 3.0f, true)

			},
			new EnemyWave[]
			{	new EnemyWave(EnemyType.Fighter, 330, 5, 1.0f, false),
				new EnemyWave(EnemyType.Fighter,  20, 5,  1.0f, false),
				new EnemyWave(EnemyType.Fighter, 100, 5, 1.0f, false),
				new EnemyWave(EnemyType.Fighter, 200, 5,  1.0f, true)
			}
		};
	
}
