using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the level definition's prebuilt structures, gives access to the space station, shares
/// power out among miners and constructions by an enabled percentage, and runs the gem boosts.
/// </summary>
public class StructureManager : MonoBehaviour
{
	// Indexed by StructureType; used for the level definition's prebuilt structures.
	public GameObject[] m_StructurePrefabs = new GameObject[(int)StructureType.Max];

	protected GameObject m_StructureParent;
	protected GameObject m_FriendlyUnitParent;
	protected StructureSpaceStationController m_SpaceStation;
	protected bool m_bSpaceStationFound = false;
	protected bool m_bLevelDataApplied = false;

	protected float m_MinersEnabledPercentage = 100.0f;
	protected float m_ConstructionEnabledPercentage = 100.0f;
	protected float m_InvulnerabilityTimer = 0.0f;

	protected static StructureManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;

		m_StructureParent = new GameObject();
		m_StructureParent.name = "Structures";
		m_FriendlyUnitParent = new GameObject();
		m_FriendlyUnitParent.name = "FriendlyUnits";

		// Placed in Awake so a prebuilt station exists when LevelManager.Start looks for it;
		// without a definition yet (level scene started directly) Start tries again.
		InitLevelDefinitionData();
	}

	// Use this for initialization
	void Start()
	{
		InitLevelDefinitionData();
	}

	// Update is called once per frame
	void Update()
	{
		if (m_InvulnerabilityTimer > 0.0f)
		{
			m_InvulnerabilityTimer = Mathf.Max(m_InvulnerabilityTimer - Time.deltaTime, 0.0f);
		}
	}

	#region Static

	public static Transform GetStructureParentTransform()
	{
		return m_Instance ? m_Instance.m_StructureParent.transform : null;
	}

	public static Transform GetFriendlyUnitParentTransform()
	{
		return m_Instance ? m_Instance.m_FriendlyUnitParent.transform : null;
	}

	// SECTION :: SPACE STATION

	public static float SpaceStationGetHealthCoef()
	{
		StructureSpaceStationController station = GetSpaceStation();
		Health health = station ? station.GetComponent<Health>() : null;
		if (health && health.GetHealthMax() > 0.0f)
		{
			return health.GetCurrentHealth() / health.GetHealthMax();
		}
		return 0.0f;
	}

	public static float SpaceStationGetPowerCoef()
	{
		StructureSpaceStationController station = GetSpaceStation();
		PowerGenerator gen = station ? station.GetComponent<PowerGenerator>() : null;
		return gen ? gen.GetPowerCoef() : 0.0f;
	}

	public static bool SpaceStationHasEnoughPowerForEMP()
	{
		StructureSpaceStationController station = GetSpaceStation();
		return station && station.GetComponent<PowerGenerator>() && station.HasEnoughPowerForEMP();
	}

	public static bool SpaceStationHasEnoughPowerForNova()
	{
		StructureSpaceStationController station = GetSpaceStation();
		return station && station.GetComponent<PowerGenerator>() && station.HasEnoughPowerForNova();
	}

	public static void SpaceStationActivateEMP()
	{
		if (SpaceStationHasEnoughPowerForEMP())
		{
			GetSpaceStation().ActivateEMP();
			StartCameraShake(GlobalDefines.CAMERA_SHAKE_EMP_DURATION, GlobalDefines.CAMERA_SHAKE_EMP_MAGNITUDE);
			MetricsManager.GameplayStationAbilityUsed(StationAbilityType.EMP);
		}
	}

	public static void SpaceStationActivateNova()
	{
		if (SpaceStationHasEnoughPowerForNova())
		{
			GetSpaceStation().ActivateNova();
			StartCameraShake(GlobalDefines.CAMERA_SHAKE_NOVA_DURATION, GlobalDefines.CAMERA_SHAKE_NOVA_MAGNITUDE);
			MetricsManager.GameplayStationAbilityUsed(StationAbilityType.Nova);
		}
	}

	/// <summary>
	/// Pays GEM_BOOST_STATION_ENERGY_CHARGE_COST gems (the UI only checks them) for the station's
	/// energy charge boost. Nothing happens without the gems or the station.
	/// </summary>
	public static void SpaceStationBoostEnergyCharge()
	{
		StructureSpaceStationController station = GetSpaceStation();
		if (station && PayGems(GlobalDefines.GEM_BOOST_STATION_ENERGY_CHARGE_COST))
		{
			station.ActivateBoostEnergyCharge();
			MetricsManager.PremiumBuffEnergyChargeUsed();
		}
	}

	public static void SpaceStationActivateEndOfLevelWarp()
	{
		StructureSpaceStationController station = GetSpaceStation();
		if (station)
		{
			station.ActivateEndOfLevelWarp(false);
		}
	}

	// SECTION :: INVULNERABILITY

	/// <summary>
	/// Pays GEM_INVULNERABILITY_COST gems for GEM_INVULNERABILITY_DURATION seconds of invulnerable
	/// structures; buying again while active adds the duration.
	/// </summary>
	public static void ActivateStructureInvulnerability()
	{
		if (m_Instance && PayGems(GlobalDefines.GEM_INVULNERABILITY_COST))
		{
			m_Instance.m_InvulnerabilityTimer += GlobalDefines.GEM_INVULNERABILITY_DURATION;
			MetricsManager.PremiumBuffInvincibilityUsed();
		}
	}

	public static bool IsStructureInvulnerabilityActive()
	{
		return m_Instance && m_Instance.m_InvulnerabilityTimer > 0.0f;
	}

	// SECTION :: MINERS

	public static float MinersGetEnabledPercentage()
	{
		return m_Instance ? m_Instance.m_MinersEnabledPercentage : 100.0f;
	}

	public static void MinersSetEnabledPercentage(float percent)
	{
		if (m_Instance)
		{
			m_Instance.m_MinersEnabledPercentage = Mathf.Clamp(percent, 0.0f, 100.0f);
			MinersUpdateEnabled();
		}
	}

	/// <summary>
	/// Enables the first percentage share (rounded up) of the built miners still mining and
	/// disables the rest: at 50%, 3 miners give 2 enabled.
	/// </summary>
	public static void MinersUpdateEnabled()
	{
		if (m_Instance == null)
		{
			return;
		}

		List<StructureMinerController> miners = new List<StructureMinerController>();
		foreach (StructureMinerController miner in FindObjectsOfType<StructureMinerController>())
		{
			if (miner && miner.GetState() == StructureState.Normal && !miner.HasFinishedMining())
			{
				miners.Add(miner);
			}
		}

		int numEnabled = Mathf.CeilToInt(miners.Count * m_Instance.m_MinersEnabledPercentage / 100.0f);
		for (int i = 0; i < miners.Count; ++i)
		{
			miners[i].UserDisable(i >= numEnabled);
		}
	}

	/// <summary>
	/// A miner ran out of asteroid; its share of power goes to the others.
	/// </summary>
	public static void MinerFinished()
	{
		MinersUpdateEnabled();
	}

	public static int MinersGetNumFinished()
	{
		int numFinished = 0;
		if (m_Instance)
		{
			foreach (StructureMinerController miner in FindObjectsOfType<StructureMinerController>())
			{
				if (miner && miner.HasFinishedMining() && miner.CanSell())
				{
					numFinished++;
				}
			}
		}
		return numFinished;
	}

	public static void MinersSellAllFinished()
	{
		if (m_Instance)
		{
			foreach (StructureMinerController miner in FindObjectsOfType<StructureMinerController>())
			{
				if (miner && miner.HasFinishedMining())
				{
					miner.Sell();
				}
			}
		}
	}

	// SECTION :: CONSTRUCTION

	public static float ConstructionGetEnabledPercentage()
	{
		return m_Instance ? m_Instance.m_ConstructionEnabledPercentage : 100.0f;
	}

	public static void ConstructionSetEnabledPercentage(float percent)
	{
		if (m_Instance)
		{
			m_Instance.m_ConstructionEnabledPercentage = Mathf.Clamp(percent, 0.0f, 100.0f);
			ConstructionUpdateEnabled();
		}
	}

	/// <summary>
	/// Lets the first percentage share (rounded up) of the structures under construction draw
	/// build power; the rest wait. Structures no longer building are always left enabled.
	/// </summary>
	public static void ConstructionUpdateEnabled()
	{
		if (m_Instance == null)
		{
			return;
		}

		List<StructureController> constructions = new List<StructureController>();
		foreach (StructureController structure in FindObjectsOfType<StructureController>())
		{
			if (!structure)
			{
				continue;
			}
			if (structure.GetState() == StructureState.Building)
			{
				constructions.Add(structure);
			}
			else if (!structure.GetBuildingEnabled())
			{
				structure.SetBuildingEnabled(true);
			}
		}

		int numEnabled = Mathf.CeilToInt(constructions.Count * m_Instance.m_ConstructionEnabledPercentage / 100.0f);
		for (int i = 0; i < constructions.Count; ++i)
		{
			constructions[i].SetBuildingEnabled(i < numEnabled);
		}
	}

	#endregion Static

	/************/

	/// <summary>
	/// The station in the scene, searched for until first found; once destroyed it gives null.
	/// </summary>
	protected static StructureSpaceStationController GetSpaceStation()
	{
		if (m_Instance == null)
		{
			return null;
		}

		if (!m_Instance.m_bSpaceStationFound)
		{
			StructureSpaceStationController[] stations = FindObjectsOfType<StructureSpaceStationController>();
			if (stations.Length > 0)
			{
				m_Instance.m_SpaceStation = stations[0];
				m_Instance.m_bSpaceStationFound = true;
			}
		}
		return m_Instance.m_SpaceStation;
	}

	protected static bool PayGems(int cost)
	{
		PersistentData data = PersistentDataManager.GetData();
		if (data.SpaceGemsGet() >= cost && data.SpaceGemsRemove(cost))
		{
			PersistentDataManager.Save();
			return true;
		}
		return false;
	}

	protected static void StartCameraShake(float time, float magnitude)
	{
		// The camera controller sits on the main camera; scenes without one skip the shake.
		if (Camera.main && Camera.main.GetComponent<GameCameraController>())
		{
			GameCameraController.StartCameraShake(time, magnitude);
		}
	}

	#region LevelDefinitionParsing

	private void InitLevelDefinitionData()
	{
		LevelDefinition levelDef = LevelDefinitionManager.GetCurrentLevelDefinition();
		if (m_bLevelDataApplied || levelDef == null || levelDef.m_StructureManagerData == null)
		{
			return;
		}
		m_bLevelDataApplied = true;

		if (levelDef.m_StructureManagerData.m_Structures == null)
		{
			return;
		}

		foreach (StructureManagerPrebuiltStructureData data in levelDef.m_StructureManagerData.m_Structures)
		{
			int index = (int)data.m_Type;
			GameObject prefab = (index >= 0 && index < m_StructurePrefabs.Length) ? m_StructurePrefabs[index] : null;
			if (prefab == null)
			{
				Debug.LogError("Prefab for Structure Type " + data.m_Type.ToString() + " not found!");
				continue;
			}

			GameObject structureObj = Instantiate(prefab, new Vector3(data.m_Position.x, data.m_Position.y, 0.0f), Quaternion.identity);
			if (structureObj == null)
			{
				continue;
			}

			if (!string.IsNullOrEmpty(data.m_NameOverride))
			{
				structureObj.name = data.m_NameOverride;
			}
			structureObj.transform.SetParent(m_StructureParent.transform);

			// Read in the structure's Start and PostStart, so set before its first frame.
			StructureController controller = structureObj.GetComponent<StructureController>();
			if (controller)
			{
				controller.m_OverrideStartState = data.m_OverrideStartState;
				controller.m_Sellable = data.m_Sellable;
			}

			PowerGenerator gen = structureObj.GetComponent<PowerGenerator>();
			if (gen)
			{
				gen.m_Power = Mathf.Min(data.m_StartingPower, gen.GetPowerMax());
			}
			PowerBattery battery = structureObj.GetComponent<PowerBattery>();
			if (battery)
			{
				battery.m_Power = Mathf.Min(data.m_StartingPower, battery.m_PowerMax);
			}
		}
	}

	#endregion LevelDefinitionParsing
}
