/*
 * Central tuning values for the game: debug switches, per-index tables and scalar constants for
 * scenes, controls, camera shake, purchases, ads, quests, structures, enemies, physics, caching
 * and audio. The const members are compiled into every caller, so changing one means rebuilding
 * its callers. The public static fields and arrays can be reassigned or edited by any code at
 * runtime. Several arrays line up by position and must keep matching lengths.
 */
using UnityEngine;

public static class GlobalDefines
{
	/// <summary>
	/// The debug switches are all false here; because they are plain static fields, any code can
	/// turn one on at runtime, and every reader sees the change from then on.
	/// </summary>
	public static bool DEBUG_UNLOCK_ALL_STRUCTURES = false;
	public static bool DEBUG_UNLOCK_ALL_STATION_ABILITIES = false;
	public static bool DEBUG_UNLOCK_ALL_LEVELS = false;
	public static bool DEBUG_UNLOCK_ALL_ENDLESS_MAPS = false;
	public static bool DEBUG_PURCHASE_ALL_STRUCTURES = false;
	public static bool DEBUG_PURCHASE_ALL_STATION_ABILITIES = false;
	public static bool DEBUG_PURCHASE_ALL_LEVELS = false;
	public static bool DEBUG_NUFF_CRYSTALS = false;
	public static bool DEBUG_NUFF_SPACE_BUCKS = false;
	public static bool DEBUG_INSTANT_IAP_PURCHASE = false;
	public static bool DEBUG_FORCE_MOBILE_LOW_DETAIL = false;
	public static bool DEBUG_FORCE_OFFLINE_SECTOR_DATA = false;
	public static bool DEBUG_DISABLE_ADS = false;
	public static bool DEBUG_QUICK_OBJECTIVES = false;
	public static bool DEBUG_QUICK_LEVEL_VICTORY = false;
	public static bool DEBUG_DEEP_PROFILING = false;
	public static bool DEBUG_FORCE_BATTLE_REPORT = false;
	/// <summary>
	/// Seven entries, the same count as ENEMY_MANAGER_SPAWN_QUANTITY and ENEMY_MANAGER_MIN_WAVE;
	/// entry 0 is zero.
	/// </summary>
	public static float[] ENDLESS_REWARDS_BUCKS_ENEMY_KILLS_MULTI = new float[] { 0f, 0.05f, 0.1f, 0.5f, 0.2f, 0.5f, 1f };
	/// <summary>
	/// Four entries, like the next two arrays. Index 0 is neutral here, a health multiplier of 1
	/// and, in the next array, a bucks bonus of 0, while index 3 gives 2.5 and 0.6.
	/// </summary>
	public static float[] DIFFICULTY_ENEMY_HEALTH_MULTI = new float[] { 1f, 1.2f, 1.8f, 2.5f };
	public static float[] DIFFICULTY_REWARD_BUCKS_BONUS = new float[] { 0f, 0.2f, 0.4f, 0.6f };
	public static float[] CAMPAIGN_COMPLETION_BUCKS_BONUS = new float[] { 0.05f, 0.1f, 0.15f, 0.3f };
	/// <summary>
	/// Fourteen entries, matching the fourteen rows of STRUCTURE_PERSISTENT_UPGRADES; entries 0 to
	/// 2 cost nothing.
	/// </summary>
	public static int[] STRUCTURE_PURCHASE_BUCKS_COST = new int[] { 0, 0, 0, 50, 100, 300, 250, 500, 450, 500, 450, 1000, 400, 400 };
	/// <summary>
	/// Three entries, matching STATION_ABILITY_PERSISTENT_UPGRADES; only entry 2 has a price.
	/// </summary>
	public static int[] STATION_ABILITY_PURCHASE_BUCKS_COST = new int[] { 0, 0, 2000 };
	/// <summary>
	/// This array and the next two hold 38 entries each and line up by position, so adding or
	/// moving an upgrade means editing all three at the same index; entry 5, for example, has a cap
	/// of 3, a price of 175 and 1 per level.
	/// </summary>
	public static int[] PERSISTENT_UPGRADE_LEVEL_MAX = new int[] { 10, 10, 10, 10, 10, 3, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 2, 10, 10, 10, 10, 10, 5, 10, 10, 5, 5, 10, 10, 10, 10, 3, 10, 10, 10, 10, 10, 5 };
	public static int[] PERSISTENT_UPGRADE_PRICES = new int[] { 50, 50, 50, 50, 50, 175, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 200, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 150, 50, 50, 50, 50, 50, 100 };
	public static float[] PERSISTENT_UPGRADE_EFFECT_PER_LEVEL = new float[] { 0.2f, 0.02f, 0.05f, 0.02f, 0.05f, 1f, 0.1f, 0.02f, 0.1f, 0.05f, 0.02f, 0.1f, 0.05f, 0.01f, 0.1f, 0.02f, 1f, 0.1f, 0.05f, 0.1f, 0.1f, 0.05f, 0.05f, 0.1f, 0.02f, 0.1f, 0.1f, 0.1f, 0.02f, 0.01f, 0.1f, 1f, 0.1f, 0.05f, 0.02f, 0.05f, 0.05f, 0.1f };
	/// <summary>
	/// Both quest arrays have 15 entries and are kept the same length; entry 0 is zero in each.
	/// </summary>
	public static int[] DAILY_QUEST_TARGET = new int[] { 0, 50, 100, 30, 40, 25, 20, 40, 30, 5, 3, 50, 20, 30, 30 };
	public static int[] DAILY_QUEST_REWARD = new int[] { 0, 200, 150, 100, 80, 200, 80, 150, 120, 250, 150, 80, 180, 80, 100 };
	/// <summary>
	/// The three timed reward arrays have 10 entries each, and the weights add up to 59. Positions
	/// 0 to 3 give no bucks and positions 4 to 6 give no gems.
	/// </summary>
	public static int[] TIMED_REWARD_WEIGHT = new int[] { 10, 8, 5, 2, 10, 5, 2, 10, 5, 2 };
	public static int[] TIMED_REWARD_GEMS = new int[] { 1, 2, 5, 20, 0, 0, 0, 1, 5, 10 };
	public static int[] TIMED_REWARD_BUCKS = new int[] { 0, 0, 0, 0, 10, 50, 100, 10, 50, 80 };
	/// <summary>
	/// Seven entries each; spawn quantity and minimum wave line up by position, so entry 5 pairs
	/// 0.04 with 8.
	/// </summary>
	public static float[] ENEMY_MANAGER_SPAWN_QUANTITY = new float[] { 0f, 0.5f, 0.25f, 0.2f, 0.22f, 0.04f, 0.02f };
	public static int[] ENEMY_MANAGER_MIN_WAVE = new int[] { 0, 0, 0, 3, 5, 8, 15 };
	/// <summary>
	/// Rows line up with STRUCTURE_PURCHASE_BUCKS_COST. Rows 0 and 2 are null rather than empty, so
	/// readers must check for null before iterating.
	/// </summary>
	public static PersistentUpgradeType[][] STRUCTURE_PERSISTENT_UPGRADES = new PersistentUpgradeType[][]
	{
		null,
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Station_Health,
			PersistentUpgradeType.Station_PowerGen_Speed,
			PersistentUpgradeType.Station_Power_Capacity,
			PersistentUpgradeType.Station_Synthesis_Rate,
			PersistentUpgradeType.Station_Defense_Damage,
			PersistentUpgradeType.Station_Crystal_Carriers
		},
		null,
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Miner_Health,
			PersistentUpgradeType.Miner_Speed
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.LaserTurret_Health,
			PersistentUpgradeType.LaserTurret_Damage,
			PersistentUpgradeType.LaserTurret_Range
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.MissileTurret_Health,
			PersistentUpgradeType.MissileTurret_Damage,
			PersistentUpgradeType.MissileTurret_Range
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.InterceptorTurret_Health,
			PersistentUpgradeType.InterceptorTurret_Range,
			PersistentUpgradeType.InterceptorTurret_Num_Lasers
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.PowerGenerator_Health,
			PersistentUpgradeType.PowerGenerator_Speed,
			PersistentUpgradeType.PowerGenerator_Capacity
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.RepairStation_Health,
			PersistentUpgradeType.RepairStation_Range,
			PersistentUpgradeType.RepairStation_Drone_Power_Capacity,
			PersistentUpgradeType.RepairStation_Drone_Heal_Speed
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Shipyard_Health,
			PersistentUpgradeType.Shipyard_Range,
			PersistentUpgradeType.Shipyard_Fighter_Health,
			PersistentUpgradeType.Shipyard_Fighter_Damage
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Radar_Range
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.RailgunTurret_Health,
			PersistentUpgradeType.RailgunTurret_Damage,
			PersistentUpgradeType.RailgunTurret_Range
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Refinery_Health,
			PersistentUpgradeType.Refinery_Crystal_Carriers
		},
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.BeamTurret_Health,
			PersistentUpgradeType.BeamTurret_Damage,
			PersistentUpgradeType.BeamTurret_Range
		}
	};
	/// <summary>
	/// Entries 0 and 1 are null; only entry 2 lists an upgrade.
	/// </summary>
	public static PersistentUpgradeType[][] STATION_ABILITY_PERSISTENT_UPGRADES = new PersistentUpgradeType[][]
	{
		null,
		null,
		new PersistentUpgradeType[]
		{
			PersistentUpgradeType.Nova_Damage
		}
	};
	/// <summary>
	/// Plain strings, so a renamed scene is not caught at compile time.
	/// </summary>
	public const string FRONTEND_SCENE_NAME = "Frontend";
	public const string LEVEL_SCENE_NAME = "Level";
	public const string INTRO_SCENE_NAME = "Intro";
	public const float DISPLAY_PROLOGUE_FADE_TIME = 2f;
	public const float DISPLAY_FULLSCREEN_FADE_TIME = 0.5f;
	public const float CONTROLS_MOBILE_BUILDING_Y_OFFSET = 96f;
	public const float CONTROLS_MOBILE_TOUCH_ZOOM_SENSITIVITY = 0.04f;
	public const float CONTROLS_MOBILE_TOUCH_FILTER_INTERVAL = 0.06f;
	public const float CONTROLS_MOBILE_TOUCH_SCROLL_DEADZONE = 0.01f;
	public const float CAMERA_LERP_TIME = 1.5f;
	/// <summary>
	/// Each shake pairs a magnitude with a duration; the SS destroy shake is the strongest, at 1.2.
	/// </summary>
	public const float CAMERA_SHAKE_EMP_MAGNITUDE = 0.7f;
	public const float CAMERA_SHAKE_EMP_DURATION = 1f;
	public const float CAMERA_SHAKE_NOVA_MAGNITUDE = 1f;
	public const float CAMERA_SHAKE_NOVA_DURATION = 1.2f;
	public const float CAMERA_SHAKE_SS_DESTROY_MAGNITUDE = 1.2f;
	public const float CAMERA_SHAKE_SS_DESTROY_DURATION = 1f;
	public const float CAMERA_SHAKE_ENEMY_DESTROY_MAGNITUDE = 0.4f;
	public const float CAMERA_SHAKE_ENEMY_DESTROY_DURATION = 0.6f;
	public const int IAP_GEM_BUCKS_VALUE = 10;
	public const int IAP_CAMPAIGN_LEVEL_BUCKS_PRICE = 800;
	public const int IAP_CAMPAIGN_NUM_FREE_LEVELS = 5;
	public const int GEM_BOOST_STATION_ENERGY_CHARGE_COST = 5;
	public const float GEM_BOOST_STATION_ENERGY_CHARGE_MULTI = 3f;
	public const float GEM_BOOST_STATION_ENERGY_CHARGE_DURATION = 30f;
	public const int GEM_INVULNERABILITY_COST = 20;
	public const float GEM_INVULNERABILITY_DURATION = 45f;
	public const int ADS_WATCH_BUCKS_REWARD = 10;
	public const int ADS_START_CAMPAIGN_LEVEL = 3;
	public const float ADS_MINIMUM_INTERVAL = 300f;
	public const int DAILY_QUEST_ACTIVE_NUM_MAX = 3;
	/// <summary>
	/// These bounds are in days as floats, so 0.5 to 1.2 days spans 12 to 28.8 hours.
	/// </summary>
	public const float TIMED_REWARD_DURATION_MIN_DAYS = 0.5f;
	public const float TIMED_REWARD_DURATION_MAX_DAYS = 1.2f;
	public const int CAMPAIGN_NUM_LEVELS = 18;
	public const int ENDLESS_NUM_LEVELS = 5;
	public const float ENDLESS_REWARDS_BUCKS_CRYSTAL_MULTI = 0.03f;
	public const float ENDLESS_REWARDS_BUCKS_PROTECT_BONUS = 0.2f;
	public const float ENDLESS_REWARDS_BUCKS_VICTORY_BONUS = 1f;
	public const float ONLINE_ASTEROID_MAX_RANGE_CRYSTAL_COEF = 400f;
	public const float ONLINE_ASTEROID_MAX_SIZE_CRYSTAL_COEF = 3500f;
	public const float ONLINE_ENEMY_WAVE_SPAWN_TIME = 20f;
	/// <summary>
	/// Given as 75 on a 0 to 100 scale, unlike the fractional values around it, so it must be
	/// divided by 100 before it is used as a factor.
	/// </summary>
	public const float STRUCTURE_SELL_PERCENT = 75f;
	public const float STRUCTURE_BUILD_POWER_DRAIN_SPEED = 2.5f;
	public const float STRUCTURE_BUILD_HEALTH_POWER_MULTI = 0.25f;
	public const int STRUCTURE_REPAIR_STATION_NUM_DRONES_MAX = 4;
	public const float STRUCTURE_SPACE_STATION_EMP_POWER_COST = 70f;
	public const float STRUCTURE_SPACE_STATION_EMP_STUN_TIME = 3f;
	public const float STRUCTURE_SPACE_STATION_EMP_RANGE = 25f;
	public const float STRUCTURE_SPACE_STATION_EMP_LIFETIME = 3f;
	public const float STRUCTURE_SPACE_STATION_NOVA_POWER_COST = 80f;
	public const float STRUCTURE_SPACE_STATION_NOVA_BASE_DAMAGE = 10f;
	public const float STRUCTURE_SPACE_STATION_NOVA_RANGE = 40f;
	public const float STRUCTURE_SPACE_STATION_NOVA_LIFETIME = 4f;
	public const float STRUCTURE_SPACE_STATION_LOW_POWER_WARNING = 0.25f;
	/// <summary>
	/// Starting at 4 and adding 2 each time, the count reaches the 16 maximum after six additions.
	/// </summary>
	public const int STRUCTURE_SHIPYARD_NUM_UNITS_MAX = 16;
	public const int STRUCTURE_SHIPYARD_NUM_UNITS_START = 4;
	public const int STRUCTURE_SHIPYARD_NUM_UNITS_EXTRA_PER_UPGRADE = 2;
	/// <summary>
	/// As a squared distance, 16 is a distance of 4 units.
	/// </summary>
	public const float STRUCTURE_SHIPYARD_HEAL_DISTANCE_SQU = 16f;
	public const float STRUCTURE_SHIPYARD_HEAL_POWER_MIN = 0.5f;
	public const float STRUCTURE_SHIPYARD_HEAL_POWER_DRAIN_SPEED = 0.7f;
	public const float STRUCTURE_SHIPYARD_HEAL_SPEED = 0.4f;
	public const float STRUCTURE_SHIPYARD_HEAL_DEFEND_RANGE = 5f;
	public const float STRUCTURE_OUTPOST_EMP_COOLDOWN_TIME = 60f;
	public const float STRUCTURE_REFINERY_CARRIER_HEIGHT = 4f;
	public const float STRUCTURE_REFINERY_CARRIER_PICKUP_HEIGHT = 1.5f;
	public const float STRUCTURE_STATUS_SIZE = 0.013f;
	public const float WEAPON_TARGET_VISUAL_OFFSET_BOUNDS_MULTI = 0.6f;
	public const float ENEMY_FLY_HEIGHT = -2f;
	public const int ENEMY_HEALTH_BONUS_START_WAVE = 20;
	public const float ENEMY_HEALTH_BONUS_PER_WAVE = 0.02f;
	public const float CMP_POWER_NODE_PATHFIND_TIME = 1f;
	public const float CMP_POWER_NODE_GEN_PATHFIND_MIN_POWER = 1f;
	public const float CMP_CRYSTAL_STORE_SCALE_MULTI = 100f;
	public const float CMP_CLOAKING_REVEAL_TIME = 3f;
	public const float CMP_RADAR_PING_TIME = 0.8f;
	public const float CMP_RADAR_PING_POWER = 0.2f;
	public const float CMP_TARGETING_TIME = 0.5f;
	public const float UI_OFFSCREEN_INDICATOR_UPDATE = 0.025f;
	public const float PHYSICS_EXPLOSION_FORCE = 14f;
	public const float PHYSICS_EXPLOSION_RANGE_MULTI = 2f;
	public const float PHYSICS_EMP_FORCE = 6f;
	public const float PHYSICS_NOVA_FORCE = 8f;
	public const float PHYSICS_PROJECTILE_FORCE = 0.3f;
	public const float PHYSICS_PROJECTILE_RAIL_FORCE = 20f;
	/// <summary>
	/// The tag list resets twice as often as the power generator and miner lists, every 0.5 against
	/// every 1.
	/// </summary>
	public const float OBJECT_CACHE_MANAGER_TAG_LIST_RESET_TIME = 0.5f;
	public const float OBJECT_CACHE_MANAGER_POWER_GEN_LIST_RESET_TIME = 1f;
	public const float OBJECT_CACHE_MANAGER_MINER_LIST_RESET_TIME = 1f;
	public const int AUDIO_MANAGED_SFX_NUM_SOURCES_MAX = 8;
	public const float AUDIO_SFX_PITCH_SLOW = 0.6f;
	public const float AUDIO_SFX_PITCH_FAST = 1.2f;
	public const float PERSISTENT_UPGRADE_PRICE_INCREASE_EXPONENT = 1.2f;
}
