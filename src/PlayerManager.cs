using UnityEngine;

/// <summary>
/// The player's crystal for the level and the level's running totals: crystal mined, enemies
/// killed per type, friendly ships built, gems collected and time played.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	// Replaced by the level definition's value when there is one.
	public float m_StartingCrystal = 500.0f;

	protected const float DEBUG_NUFF_CRYSTALS_AMOUNT = 100000.0f;

	protected float m_Crystal;
	protected float m_CrystalMinedTotal;
	protected int[] m_EnemiesKilled = new int[System.Enum.GetValues(typeof(EnemyType)).Length];
	protected int m_FriendlyShipsBuiltTotal;
	protected float m_TotalTime;

	protected static PlayerManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		LevelDefinition levelDefinition = LevelDefinitionManager.GetCurrentLevelDefinition();
		if (levelDefinition != null && levelDefinition.m_PlayerManagerData != null)
		{
			m_StartingCrystal = levelDefinition.m_PlayerManagerData.m_Crystal;
		}

		m_Crystal = GlobalDefines.DEBUG_NUFF_CRYSTALS ? DEBUG_NUFF_CRYSTALS_AMOUNT : m_StartingCrystal;
	}

	// Update is called once per frame
	void Update()
	{
		// Game time, so pauses (time scale 0) and the end screens are not counted.
		if (LevelManager.GetLevelState() == LevelManager.LevelState.InProgress)
		{
			m_TotalTime += Time.deltaTime;
		}
	}

	#region Static

	public static float GetCrystal()
	{
		return m_Instance ? m_Instance.m_Crystal : 0.0f;
	}

	public static void AddCrystal(int amount)
	{
		if (m_Instance)
		{
			m_Instance.m_Crystal += amount;
		}
	}

	public static void RemoveCrystal(int amount)
	{
		if (m_Instance)
		{
			m_Instance.m_Crystal = Mathf.Max(m_Instance.m_Crystal - amount, 0.0f);
		}
	}

	/// <summary>
	/// Crystal delivered to a refinery: credited and counted as mined.
	/// </summary>
	public static void CrystalMined(float amount)
	{
		if (m_Instance)
		{
			m_Instance.m_Crystal += amount;
			m_Instance.m_CrystalMinedTotal += amount;
		}
	}

	public static float GetCrystalMinedTotal()
	{
		return m_Instance ? m_Instance.m_CrystalMinedTotal : 0.0f;
	}

	/// <summary>
	/// Called by an enemy when it is killed. Counts for the player only (daily quests are told
	/// separately through DailyQuestManager.NotifyEnemyKilled).
	/// </summary>
	public static void EnemyKilled(EnemyType type)
	{
		if (m_Instance && (int)type >= 0 && (int)type < m_Instance.m_EnemiesKilled.Length)
		{
			m_Instance.m_EnemiesKilled[(int)type]++;
		}
	}

	public static int GetEnemiesKilledType(EnemyType type)
	{
		if (m_Instance && (int)type >= 0 && (int)type < m_Instance.m_EnemiesKilled.Length)
		{
			return m_Instance.m_EnemiesKilled[(int)type];
		}
		return 0;
	}

	public static int GetEnemiesKilledTotal()
	{
		int total = 0;
		if (m_Instance)
		{
			foreach (int kills in m_Instance.m_EnemiesKilled)
			{
				total += kills;
			}
		}
		return total;
	}

	public static void FriendlyShipBuilt()
	{
		if (m_Instance)
		{
			m_Instance.m_FriendlyShipsBuiltTotal++;
		}
	}

	public static float GetFriendlyShipsBuiltTotal()
	{
		return m_Instance ? m_Instance.m_FriendlyShipsBuiltTotal : 0;
	}

	/// <summary>
	/// Told of gems picked up in this level; the caller adds them to the saved gems itself.
	/// </summary>
	public static void GemsCollected(int amount)
	{
	}

	public static float GetTotalTime()
	{
		return m_Instance ? m_Instance.m_TotalTime : 0.0f;
	}

	#endregion Static
}
