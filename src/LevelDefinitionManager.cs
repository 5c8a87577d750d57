using UnityEngine;

// The level definitions and the level being played: campaign 1 levels 0-18 ("Level0".."Level18"),
// endless maps 1-5 ("Endless1".."Endless5", the Protect game mode plays the same maps with friendly
// outposts to protect: "Protect1".."Protect5") and the online level ("Online1", built from the
// current sector). The station sits at the origin of every level; the prebuilt structures,
// outposts and asteroids carry the names that the objectives, dialogs and camera moves look for.
public static class LevelDefinitionManager
{
	private const string ONLINE_LEVEL_NAME = "Online1";

	// starting power of prebuilt structures: charged, or waiting to be powered by the player
	private const float POWER_FULL = 100.0f;
	private const float POWER_NONE = 0.0f;

	private static LevelDefinition[] m_CampaignLevels = null;
	private static LevelDefinition[] m_EndlessLevels = null;
	private static LevelDefinition[] m_ProtectLevels = null;

	private static LevelDefinition m_CurrentLevel = null;

	public static LevelDefinition GetCurrentLevelDefinition()
	{
		// The online panel selects its level in the save data only, so an online selection replaces
		// whatever an earlier level left here.
		if ((m_CurrentLevel == null || m_CurrentLevel.m_GameMode != GameMode.Online)
			&& PersistentDataManager.GetData().SelectedGameModeGet() == GameMode.Online)
		{
			m_CurrentLevel = CreateOnlineLevel();
		}
		return m_CurrentLevel;
	}

	// For testing: a level by name. It also becomes the selected level, so the objectives, dialogs
	// and enemy waves (which read the selection) belong to it.
	public static void SetLevel(string levelName)
	{
		InitLevels();

		LevelDefinition levelDef = null;
		if (levelName == ONLINE_LEVEL_NAME)
		{
			levelDef = CreateOnlineLevel();
		}
		else
		{
			levelDef = FindLevel(m_CampaignLevels, levelName) ?? FindLevel(m_EndlessLevels, levelName) ?? FindLevel(m_ProtectLevels, levelName);
		}

		if (levelDef == null)
		{
			Debug.LogError("Level definition not found: " + levelName);
			return;
		}

		m_CurrentLevel = levelDef;
		PersistentData data = PersistentDataManager.GetData();
		data.SelectedGameModeSet(levelDef.m_GameMode);
		data.SelectedLevelSet(levelDef.m_LevelIndex);
	}

	public static void SetLevel(int campaign, int level, GameMode mode)
	{
		InitLevels();

		LevelDefinition levelDef = null;
		if (mode == GameMode.Campaign)
		{
			if (campaign == 1 && level >= 0 && level < m_CampaignLevels.Length)
			{
				levelDef = m_CampaignLevels[level];
			}
		}
		else if (mode == GameMode.Online)
		{
			levelDef = CreateOnlineLevel();
		}
		else
		{
			// endless maps count from 1
			int map = Mathf.Clamp(level, 1, GlobalDefines.ENDLESS_NUM_LEVELS) - 1;
			levelDef = (mode == GameMode.Protect) ? m_ProtectLevels[map] : m_EndlessLevels[map];
		}

		if (levelDef == null)
		{
			Debug.LogError("No level definition for campaign " + campaign + " level " + level + " " + mode);
		}
		m_CurrentLevel = levelDef;
	}

	private static LevelDefinition FindLevel(LevelDefinition[] levels, string levelName)
	{
		foreach (LevelDefinition levelDef in levels)
		{
			if (levelDef.m_Name == levelName)
			{
				return levelDef;
			}
		}
		return null;
	}

	// SECTION :: LEVELS

	private static void InitLevels()
	{
		if (m_CampaignLevels != null)
		{
			return;
		}

		m_CampaignLevels = new LevelDefinition[19];
		for (int level = 0; level < m_CampaignLevels.Length; ++level)
		{
			m_CampaignLevels[level] = CreateCampaignLevel(level);
		}

		m_EndlessLevels = new LevelDefinition[GlobalDefines.ENDLESS_NUM_LEVELS];
		m_ProtectLevels = new LevelDefinition[GlobalDefines.ENDLESS_NUM_LEVELS];
		for (int map = 1; map <= GlobalDefines.ENDLESS_NUM_LEVELS; ++map)
		{
			m_EndlessLevels[map - 1] = CreateEndlessLevel(map, GameMode.Endless);
			m_ProtectLevels[map - 1] = CreateEndlessLevel(map, GameMode.Protect);
		}
	}

	// Enemy weights are per EnemyType: Fighter, Frigate, Destroyer, StealthFighter, BattleShip,
	// MotherShip. They pick the random waves that follow the level's scripted ones (EnemyWaveData).
	private static LevelDefinition CreateCampaignLevel(int level)
	{
		LevelDefinition def;
		switch (level)
		{
			case 0:
				// Prologue: a fully built base with every kind of gun, until the pirates come
				def = CreateLevel(level, 1000.0f, 20.0f, 1.0f);
				AddStructure(def, StructureType.PowerNode, 6.0f, 0.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerNode, -6.0f, 0.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerNode, 0.0f, 6.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerNode, 0.0f, -6.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerNode, 11.0f, 5.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerNode, -11.0f, -5.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerGenerator, 5.0f, 9.0f, POWER_FULL);
				AddStructure(def, StructureType.PowerGenerator, -5.0f, -9.0f, POWER_FULL);
				AddStructure(def, StructureType.LaserTurret, 5.0f, 4.0f, POWER_FULL);
				AddStructure(def, StructureType.LaserTurret, -5.0f, 4.0f, POWER_FULL);
				AddStructure(def, StructureType.LaserTurret, 5.0f, -4.0f, POWER_FULL);
				AddStructure(def, StructureType.LaserTurret, -5.0f, -4.0f, POWER_FULL);
				AddStructure(def, StructureType.MissileTurret, -4.0f, 9.0f, POWER_FULL);
				AddStructure(def, StructureType.MissileTurret, 4.0f, -9.0f, POWER_FULL);
				AddStructure(def, StructureType.InterceptorTurret, -10.0f, 2.0f, POWER_FULL);
				AddStructure(def, StructureType.BeamTurret, 10.0f, -2.0f, POWER_FULL);
				AddStructure(def, StructureType.RailgunTurret, 9.0f, -7.0f, POWER_FULL, "RailgunTurretObjective");
				AddStructure(def, StructureType.Shipyard, -9.0f, 7.0f, POWER_FULL);
				AddStructure(def, StructureType.RepairStation, -15.0f, -3.0f, POWER_FULL);
				AddStructure(def, StructureType.Radar, 0.0f, 11.0f, POWER_FULL);
				AddStructure(def, StructureType.Miner, 14.0f, 9.0f, POWER_FULL);
				AddStructure(def, StructureType.Miner, -14.0f, -9.0f, POWER_FULL);
				// "don't touch anything"
				foreach (StructureManagerPrebuiltStructureData structure in def.m_StructureManagerData.m_Structures)
				{
					structure.m_Sellable = false;
				}
				AddAsteroid(def, 17.0f, 12.0f, 2.5f, "AsteroidObjective");
				AddAsteroid(def, -17.0f, -12.0f, 2.2f);
				AddAsteroid(def, 20.0f, -15.0f, 2.0f);
				AddAsteroid(def, -20.0f, 14.0f, 1.8f);
				break;
			case 1:
				// Andromeda: power up the miner, upgrade it
				def = CreateLevel(level, 300.0f, 30.0f, 1.0f);
				AddStructure(def, StructureType.Miner, 9.0f, -6.0f, POWER_NONE, "MinerObjective");
				AddAsteroid(def, 12.0f, -8.0f, 2.2f);
				AddAsteroid(def, -10.0f, 12.0f, 1.8f);
				AddAsteroid(def, 14.0f, 10.0f, 2.0f);
				break;
			case 2:
				// Pirates: mine 500 crystal, connect the laser turrets
				def = CreateLevel(level, 400.0f, 30.0f, 1.0f);
				AddStructure(def, StructureType.LaserTurret, -7.0f, 7.0f, POWER_NONE, "LaserTurretObjective1");
				AddStructure(def, StructureType.LaserTurret, 8.0f, -7.0f, POWER_NONE, "LaserTurretObjective2");
				AddAsteroid(def, 13.0f, 5.0f, 2.0f, "AsteroidObjective");
				AddAsteroid(def, -12.0f, -9.0f, 1.8f);
				AddAsteroid(def, 4.0f, 15.0f, 1.6f);
				break;
			case 3:
				// Fleet: power up the shipyard, build 4 fighters, destroy 30
				def = CreateLevel(level, 500.0f, 30.0f, 3.0f, 1.0f);
				AddStructure(def, StructureType.Shipyard, -10.0f, -6.0f, POWER_NONE, "ShipyardObjective");
				AddAsteroid(def, 12.0f, 6.0f, 2.2f);
				AddAsteroid(def, -6.0f, 13.0f, 2.0f);
				AddAsteroid(def, 10.0f, -12.0f, 1.8f);
				AddAsteroidField(def, 2000.0f, 1.0f, 2.5f, 45.0f);
				break;
			case 4:
				// Workshop: power up the repair station, survive
				def = CreateLevel(level, 500.0f, 30.0f, 3.0f, 1.0f);
				AddStructure(def, StructureType.RepairStation, 8.0f, 9.0f, POWER_NONE, "RepairStationObjective");
				AddAsteroid(def, -12.0f, 5.0f, 2.2f);
				AddAsteroid(def, 6.0f, -13.0f, 2.0f);
				AddAsteroid(def, 18.0f, -4.0f, 2.4f);
				AddAsteroidField(def, 2500.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 5:
				// Outpost: protect the allied outpost, big asteroids
				def = CreateLevel(level, 600.0f, 25.0f, 3.0f, 1.5f);
				AddOutpost(def, true, 20.0f, 10.0f, "FriendlyOutpostObjective");
				AddAsteroid(def, -16.0f, 10.0f, 3.0f, "AsteroidObjective");
				AddAsteroid(def, 12.0f, -16.0f, 2.8f);
				AddAsteroid(def, -6.0f, -18.0f, 2.6f);
				AddAsteroidField(def, 3000.0f, 2.0f, 3.5f, 55.0f);
				break;
			case 6:
				// Missiles: power up the missile turrets, destroy 100
				def = CreateLevel(level, 700.0f, 20.0f, 4.0f, 1.0f);
				AddStructure(def, StructureType.MissileTurret, -8.0f, 6.0f, POWER_NONE, "MissileTurretObjective");
				AddStructure(def, StructureType.MissileTurret, 8.0f, 6.0f, POWER_NONE);
				AddAsteroid(def, 12.0f, -8.0f, 2.2f);
				AddAsteroid(def, -13.0f, -8.0f, 2.0f);
				AddAsteroid(def, 0.0f, 15.0f, 2.0f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 7:
				// Destroyer: interceptor turrets, mine 3000
				def = CreateLevel(level, 700.0f, 30.0f, 3.0f, 1.5f, 1.0f);
				AddStructure(def, StructureType.InterceptorTurret, -8.0f, 6.0f, POWER_NONE, "InterceptorTurretObjective1");
				AddStructure(def, StructureType.InterceptorTurret, 8.0f, -6.0f, POWER_NONE, "InterceptorTurretObjective2");
				AddAsteroid(def, 14.0f, 8.0f, 2.6f);
				AddAsteroid(def, -15.0f, -6.0f, 2.6f);
				AddAsteroid(def, 5.0f, 17.0f, 2.4f);
				AddAsteroid(def, -6.0f, -17.0f, 2.4f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 8:
				// Bunker: survive 10 minutes next to a friendly outpost
				def = CreateLevel(level, 800.0f, 25.0f, 3.0f, 1.5f, 1.0f);
				AddOutpost(def, true, -14.0f, 12.0f, "FriendlyOutpostObjective");
				AddAsteroid(def, 12.0f, 8.0f, 2.2f);
				AddAsteroid(def, -10.0f, -12.0f, 2.0f);
				AddAsteroid(def, 16.0f, -10.0f, 2.0f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 9:
				// Spearhead: destroy the enemy base with fighters, unguarded generators
				def = CreateLevel(level, 1500.0f, 30.0f, 3.0f, 1.5f, 1.0f);
				AddOutpost(def, false, 30.0f, 24.0f, "EnemyStationObjective");
				AddStructure(def, StructureType.PowerGenerator, -9.0f, -7.0f, POWER_NONE, "PowerGeneratorObjective1");
				AddStructure(def, StructureType.PowerGenerator, -12.0f, 4.0f, POWER_NONE, "PowerGeneratorObjective2");
				AddAsteroid(def, 10.0f, -10.0f, 2.2f);
				AddAsteroid(def, -4.0f, 14.0f, 2.0f);
				AddAsteroid(def, 16.0f, 2.0f, 2.0f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 10:
				// Crystal Clear: power up the refinery, mine 5000 from distant asteroids
				def = CreateLevel(level, 800.0f, 30.0f, 3.0f, 1.5f, 1.0f);
				AddStructure(def, StructureType.Refinery, -7.0f, 8.0f, POWER_NONE, "RefineryObjective");
				AddAsteroid(def, 28.0f, 10.0f, 2.8f);
				AddAsteroid(def, -30.0f, -8.0f, 2.8f);
				AddAsteroid(def, 10.0f, -30.0f, 2.6f);
				AddAsteroid(def, -12.0f, 28.0f, 2.6f);
				AddAsteroidField(def, 4000.0f, 2.0f, 3.0f, 55.0f);
				break;
			case 11:
				// Scavenger: power up the beam turret and keep it alive 10 minutes
				def = CreateLevel(level, 800.0f, 25.0f, 3.0f, 1.5f, 1.0f);
				AddStructure(def, StructureType.BeamTurret, 10.0f, 8.0f, POWER_NONE, "BeamTurretObjective");
				AddAsteroid(def, -12.0f, 6.0f, 2.2f);
				AddAsteroid(def, 4.0f, -14.0f, 2.2f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 12:
				// Ghosts: easy mining nearby until the stealth fighters come
				def = CreateLevel(level, 800.0f, 25.0f, 3.0f, 1.0f, 1.0f, 1.0f);
				AddAsteroid(def, 9.0f, 7.0f, 2.4f);
				AddAsteroid(def, -10.0f, 6.0f, 2.4f);
				AddAsteroid(def, -6.0f, -10.0f, 2.2f);
				AddAsteroid(def, 8.0f, -9.0f, 2.2f);
				AddAsteroidField(def, 3000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 13:
				// Astray: the asteroids are far away, an enemy base nearby
				def = CreateLevel(level, 800.0f, 30.0f, 3.0f, 1.0f, 1.0f, 1.0f);
				AddOutpost(def, false, -32.0f, 26.0f, "EnemyStationObjective");
				AddAsteroid(def, 34.0f, -20.0f, 2.8f, "AsteroidObjective");
				AddAsteroid(def, -36.0f, -14.0f, 2.6f);
				AddAsteroid(def, 12.0f, 36.0f, 2.6f);
				AddAsteroid(def, 40.0f, 8.0f, 2.4f);
				AddAsteroid(def, -20.0f, -36.0f, 2.4f);
				AddAsteroid(def, 8.0f, -8.0f, 1.2f);
				break;
			case 14:
				// Artillery: power up the railgun, mine 6000 while protecting it
				def = CreateLevel(level, 1000.0f, 30.0f, 3.0f, 1.5f, 1.0f, 0.5f, 0.3f);
				AddStructure(def, StructureType.RailgunTurret, -9.0f, -8.0f, POWER_NONE, "RailgunTurretObjective");
				AddAsteroid(def, 14.0f, 8.0f, 3.0f);
				AddAsteroid(def, -16.0f, 8.0f, 3.0f);
				AddAsteroid(def, 6.0f, -18.0f, 2.8f);
				AddAsteroid(def, 20.0f, -12.0f, 2.6f);
				AddAsteroidField(def, 5000.0f, 1.5f, 3.0f, 55.0f);
				break;
			case 15:
				// Misjump: mine 5000 for the repairs, battleships nearby
				def = CreateLevel(level, 1000.0f, 25.0f, 3.0f, 1.5f, 1.0f, 0.5f, 0.3f);
				AddAsteroid(def, 12.0f, 10.0f, 2.8f);
				AddAsteroid(def, -14.0f, -6.0f, 2.8f);
				AddAsteroid(def, 4.0f, -16.0f, 2.6f);
				AddAsteroidField(def, 4000.0f, 1.5f, 3.0f, 55.0f);
				break;
			case 16:
				// Mothership: survive, destroy the mothership
				def = CreateLevel(level, 1200.0f, 30.0f, 3.0f, 1.5f, 1.0f, 0.5f, 0.3f);
				AddAsteroid(def, 13.0f, -6.0f, 2.6f);
				AddAsteroid(def, -10.0f, 12.0f, 2.6f);
				AddAsteroidField(def, 4000.0f, 1.0f, 3.0f, 50.0f);
				break;
			case 17:
				// Nova: destroy the scouts, survive
				def = CreateLevel(level, 1200.0f, 25.0f, 3.0f, 1.5f, 1.0f, 0.5f, 0.3f);
				AddAsteroid(def, 10.0f, 10.0f, 2.6f);
				AddAsteroid(def, -12.0f, -10.0f, 2.6f);
				AddAsteroidField(def, 5000.0f, 1.0f, 3.0f, 50.0f);
				break;
			default:
				// Citadel: the pirate bases around their main station
				def = CreateLevel(level, 2000.0f, 25.0f, 3.0f, 1.5f, 1.0f, 0.5f, 0.4f, 0.1f);
				AddOutpost(def, false, 0.0f, 38.0f, "EnemyMainStation");
				AddOutpost(def, false, -32.0f, 22.0f);
				AddOutpost(def, false, 32.0f, 22.0f);
				AddAsteroid(def, 14.0f, -8.0f, 2.8f);
				AddAsteroid(def, -14.0f, -8.0f, 2.8f);
				AddAsteroid(def, 0.0f, -16.0f, 2.6f);
				AddAsteroidField(def, 5000.0f, 1.0f, 3.0f, 50.0f);
				break;
		}
		return def;
	}

	// An endless map: a random asteroid field, richer and with quicker waves on later maps.
	// Protect adds friendly outposts to defend.
	private static LevelDefinition CreateEndlessLevel(int map, GameMode mode)
	{
		string name = (mode == GameMode.Protect ? "Protect" : "Endless") + map;
		LevelDefinition def = CreateLevel(name, 1, map, mode, 500.0f, 32.5f - 2.5f * map, 3.0f, 1.5f, 1.0f, 0.5f, 0.3f, 0.1f);
		AddAsteroidField(def, 4000.0f + 2000.0f * map, 1.0f, 3.0f, 45.0f + 5.0f * map);
		if (mode == GameMode.Protect)
		{
			def.m_OutpostManagerData.m_NumSpawnedOutposts = 2 + (map - 1) / 2;
			def.m_OutpostManagerData.m_SpawnedOutpostDistance = 25.0f;
		}
		return def;
	}

	// The online level: the current sector's crystal left, in a field as big as the sector is
	// rich, and the enemy types the sector sends. The opponent's base is placed by OpponentManager.
	private static LevelDefinition CreateOnlineLevel()
	{
		LevelDefinition def = CreateLevel(ONLINE_LEVEL_NAME, 1, 1, GameMode.Online, 500.0f, GlobalDefines.ONLINE_ENEMY_WAVE_SPAWN_TIME, 1.0f);
		SectorData sector = GameSparksManager.GetCurrentSectorData();
		if (sector == null)
		{
			AddAsteroidField(def, 5000.0f, 1.0f, 3.0f, 40.0f);
			return def;
		}

		float sizeMax = Mathf.Clamp(sector.crystalTotal / GlobalDefines.ONLINE_ASTEROID_MAX_SIZE_CRYSTAL_COEF, 1.5f, 4.0f);
		float range = Mathf.Clamp(sector.crystalTotal / GlobalDefines.ONLINE_ASTEROID_MAX_RANGE_CRYSTAL_COEF, 20.0f, 60.0f);
		AddAsteroidField(def, sector.crystalCurrent, 1.0f, sizeMax, range);

		// both coef tables are per EnemyType; a type with no quantity is not sent
		float[] weights = new float[(int)EnemyType.MotherShip];
		for (int i = 0; i < weights.Length; ++i)
		{
			int type = i + 1;
			if (type < sector.enemyWavesQuantityCoef.Length && type < sector.enemyWavesWeightCoef.Length && sector.enemyWavesQuantityCoef[type] > 0.0f)
			{
				weights[i] = sector.enemyWavesWeightCoef[type];
			}
		}
		SetEnemyWeights(def, weights);
		if (sector.enemyWavesTime > 0.0f)
		{
			def.m_EnemyManagerData.m_SpawnInterval = sector.enemyWavesTime;
		}
		return def;
	}

	// SECTION :: BUILDING BLOCKS

	private static LevelDefinition CreateLevel(int level, float crystal, float spawnInterval, params float[] enemyWeights)
	{
		return CreateLevel("Level" + level, 1, level, GameMode.Campaign, crystal, spawnInterval, enemyWeights);
	}

	// A level with the station at the origin, the player's starting crystal and the random enemy
	// waves: weights per EnemyType from Fighter on, a wave every spawnInterval seconds or so.
	private static LevelDefinition CreateLevel(string name, int campaign, int level, GameMode mode, float crystal, float spawnInterval, params float[] enemyWeights)
	{
		LevelDefinition def = new LevelDefinition();
		def.m_Name = name;
		def.m_CampaignIndex = campaign;
		def.m_LevelIndex = level;
		def.m_GameMode = mode;

		def.m_PlayerManagerData = new PlayerManagerData();
		def.m_PlayerManagerData.m_Crystal = crystal;

		def.m_AsteroidManagerData = new AsteroidManagerData();
		def.m_AsteroidManagerData.m_Asteroids = new AsteroidData[0];
		def.m_AsteroidManagerData.m_CrystalCoef = 1.0f;
		AddAsteroidField(def, 0.0f, 1.0f, 3.0f, 50.0f);

		def.m_EnemyManagerData = new EnemyManagerData();
		def.m_EnemyManagerData.m_SpawnInterval = spawnInterval;
		def.m_EnemyManagerData.m_SpawnIntervalVariance = 0.3f;
		def.m_EnemyManagerData.m_SpawnIntervalVarianceSpeed = 0.3f;
		def.m_EnemyManagerData.m_SpawnDistanceMin = 75.0f;
		def.m_EnemyManagerData.m_SpawnDistanceMax = 85.0f;
		SetEnemyWeights(def, enemyWeights);

		def.m_StructureManagerData = new StructureManagerData();
		def.m_StructureManagerData.m_Structures = new StructureManagerPrebuiltStructureData[0];
		AddStructure(def, StructureType.SpaceStation, 0.0f, 0.0f, POWER_FULL, "SpaceStation");
		// the station sets itself up
		def.m_StructureManagerData.m_Structures[0].m_OverrideStartState = StructureState.Init;

		def.m_OutpostManagerData = new OutpostManagerData();
		def.m_OutpostManagerData.m_FriendlyOutposts = new OutpostManagerOutpostData[0];
		def.m_OutpostManagerData.m_EnemyOutposts = new OutpostManagerOutpostData[0];
		return def;
	}

	// only the enemy types with a weight are listed
	private static void SetEnemyWeights(LevelDefinition def, float[] enemyWeights)
	{
		def.m_EnemyManagerData.m_AutoSpawnData = new EnemyManagerAutoSpawnData[0];
		for (int i = 0; i < enemyWeights.Length; ++i)
		{
			if (enemyWeights[i] > 0.0f)
			{
				EnemyManagerAutoSpawnData data = new EnemyManagerAutoSpawnData();
				data.m_Type = (EnemyType)(i + 1);
				data.m_Weight = enemyWeights[i];
				def.m_EnemyManagerData.m_AutoSpawnData = Append(def.m_EnemyManagerData.m_AutoSpawnData, data);
			}
		}
	}

	// Asteroids spawned at random around the placed ones until totalCrystal is reached: the bigger,
	// the further out, up to range.
	private static void AddAsteroidField(LevelDefinition def, float totalCrystal, float sizeMin, float sizeMax, float range)
	{
		def.m_AsteroidManagerData.m_TotalCrystalToSpawn = totalCrystal;
		def.m_AsteroidManagerData.m_AsteroidSizeMin = sizeMin;
		def.m_AsteroidManagerData.m_AsteroidSizeMax = sizeMax;
		def.m_AsteroidManagerData.m_RangeMax = range;
	}

	// a placed asteroid holds scale cubed times 100 crystal (scale 2 holds 800)
	private static void AddAsteroid(LevelDefinition def, float x, float y, float scale, string name = null)
	{
		AsteroidData asteroid = new AsteroidData();
		asteroid.m_NameOverride = name;
		asteroid.m_Position = new Vector2(x, y);
		asteroid.m_Scale = new Vector3(scale, scale, scale);
		def.m_AsteroidManagerData.m_Asteroids = Append(def.m_AsteroidManagerData.m_Asteroids, asteroid);
	}

	// A structure built when the level starts. Named ones are what objectives and dialogs point
	// at: the player can't sell them.
	private static void AddStructure(LevelDefinition def, StructureType type, float x, float y, float startingPower, string name = null)
	{
		StructureManagerPrebuiltStructureData structure = new StructureManagerPrebuiltStructureData();
		structure.m_NameOverride = name;
		structure.m_Type = type;
		structure.m_Position = new Vector2(x, y);
		structure.m_StartingPower = startingPower;
		structure.m_OverrideStartState = StructureState.PrePlaced;
		structure.m_Sellable = string.IsNullOrEmpty(name);
		def.m_StructureManagerData.m_Structures = Append(def.m_StructureManagerData.m_Structures, structure);
	}

	private static void AddOutpost(LevelDefinition def, bool bFriendly, float x, float y, string name = null)
	{
		OutpostManagerOutpostData outpost = new OutpostManagerOutpostData();
		outpost.m_NameOverride = name;
		outpost.m_Position = new Vector2(x, y);
		if (bFriendly)
		{
			def.m_OutpostManagerData.m_FriendlyOutposts = Append(def.m_OutpostManagerData.m_FriendlyOutposts, outpost);
		}
		else
		{
			def.m_OutpostManagerData.m_EnemyOutposts = Append(def.m_OutpostManagerData.m_EnemyOutposts, outpost);
		}
	}

	private static T[] Append<T>(T[] array, T item)
	{
		System.Array.Resize(ref array, array.Length + 1);
		array[array.Length - 1] = item;
		return array;
	}
}
