/*
 * Keeps one repair drone per unlocked docking bay, so upgrade level L gives L + 1 drones. Awake
 * records each bay's object, active light and spawn offset. Start applies the persistent health
 * and range effects and shows the unlocked bays. Update respawns missing drones in Normal state,
 * tethers each one at its bay offset, and lights a bay while its drone is Recharging and the
 * station is powered. Upgrade rebuilds the range override and reveals the new bay.
 */
using UnityEngine;

/* RepairStation
 * A Station that can spawn up to 4 repair drones which follow the station
 * They will not leave the station's territory
 * They will repair buildings
 */
public class StructureRepairStationController : StructureController
{
    protected const int NUM_DOCKING_BAYS = 4;
    public float m_RepairRange = 10;

    protected GameObject[] m_RepairDrones = new GameObject[NUM_DOCKING_BAYS];
    public GameObject m_RepairDronePrefab;

    protected GameObject[] m_DockingBayObject = new GameObject[NUM_DOCKING_BAYS];
    protected GameObject[] m_DockingBayActiveObject = new GameObject[NUM_DOCKING_BAYS];
    protected Vector3[] m_DockingBayPosOffset = new Vector3[NUM_DOCKING_BAYS];

    protected Animation m_Anim;

    public override void Awake()
    {
        base.Awake();
        m_Anim = GetComponentInChildren<Animation>();


		for (int i = 0; i < NUM_DOCKING_BAYS; i++)
        {
            // Bay paths are numbered from 1. Every bay must exist, because .gameObject is taken
            // from the Find result without a check.
            m_DockingBayObject[i] = transform.Find("repairstation/repair_dockBayParent" + (i + 1)).gameObject;
            m_DockingBayActiveObject[i] = m_DockingBayObject[i].transform.Find("repair_dockBay_active").gameObject;

            // The offset is a world-space vector captured once in Awake. It is later used both as
            // the drone spawn position and as its tether offset.
            m_DockingBayPosOffset[i] = m_DockingBayObject[i].transform.Find("repair_dockBay_position").transform.position - transform.position;

            if (m_DockingBayActiveObject[i] != null)
            {
                m_DockingBayActiveObject[i].SetActive(false);
            }
        }
    }

	public override void Start()
	{
		PersistentData pData = PersistentDataManager.GetData();
		if (m_Health)
		{
			m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax() * pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.RepairStation_Health));
		}
		// The persistent range boost is applied before base.Start, then copied into
		// m_RangeOverride after it.
		m_RepairRange += m_RepairRange * pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.RepairStation_Range);

		base.Start();

        // Upgrade later rebuilds the override from this boosted range.
        m_RangeOverride = m_RepairRange;
        UpdateDockingBayObjects();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
			
        // Spawn units
        if (m_RepairDronePrefab != null && m_CurrentState == StructureState.Normal)
        {
            // Bays 0 through the current level get a drone. The level must stay below
            // NUM_DOCKING_BAYS, or the arrays are indexed out of range.
            for (int i = 0; i <= m_CurrentUpgradeLevel; i++)
            {
                // A destroyed drone compares equal to null in Unity, so a lost drone is respawned
                // on the next frame.
                if (m_RepairDrones[i] == null)
                {
                    m_RepairDrones[i] = Instantiate(m_RepairDronePrefab, transform.position + m_DockingBayPosOffset[i], Quaternion.identity);
                    if (m_RepairDrones[i] != null)
                    {
                        // Parent to structures
                        m_RepairDrones[i].transform.SetParent(StructureManager.GetFriendlyUnitParentTransform());

						FriendlyUnitController fUnit = m_RepairDrones[i].GetComponent<FriendlyUnitController>();
						if (fUnit != null)
						{
							fUnit.TetherToObject(gameObject);
                            fUnit.TetherSetOffset(m_DockingBayPosOffset[i]);
                        }
                    }
                }
            }
        }

		// The station counts as active only with a positive battery charge in Normal state. This
		// drives both the bay lights and the animation.
		bool bActive = (m_PowerBattery.GetPower() > 0) && (m_CurrentState == StructureState.Normal);

		for (int i = 0; i <= m_CurrentUpgradeLevel; i++)
        {
            if(m_DockingBayActiveObject[i])
            {
                // A bay lights only while its drone reports Recharging. Every drone must carry a
                // FriendlyUnitController.
                m_DockingBayActiveObject[i].SetActive( bActive &&
                                                        m_RepairDrones[i] != null &&
                                                        m_RepairDrones[i].GetComponent<FriendlyUnitController>().GetState() == FriendlyUnitController.State.Recharging);
            }
        }

        if (m_Anim)
        {
            if (!bActive)
            {
                m_Anim.Stop();
            }
            else
            {
                m_Anim.Play();
            }
        }
    }

    public override StructureType GetStructureType()
    {
        return StructureType.RepairStation;
    }

    public override bool Upgrade()
    {
        if (base.Upgrade())
        {
            m_RangeOverride = m_RepairRange;
            // The range is rebuilt from the boosted base plus the increases for levels 0 through
            // the current level, each scaled by the RepairStation_Range effect.
            for (int i = 0; i <= m_CurrentUpgradeLevel; i++)
            {
                m_RangeOverride += (m_UpgradeRangeIncrease[i] + m_UpgradeRangeIncrease[i] * PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.RepairStation_Range));
            }

			UpdateDockingBayObjects();

            return true;
        }
        return false;
    }

	public override float GetEffectivenessIncreaseForLevel(int level)
	{
		// Each upgrade adds exactly one drone, which matches GetCurrentEffectiveness returning
		// level + 1.
		return 1;
	}

	public override float GetCurrentEffectiveness()
    {
        return m_CurrentUpgradeLevel + 1;
    }

	protected void UpdateDockingBayObjects()
    {
		for (int i = 0; i < NUM_DOCKING_BAYS; i++)
        {
            if(m_DockingBayObject[i])
            {
                // At level 1, bays 0 and 1 are shown and bays 2 and 3 are hidden.
                if (m_CurrentUpgradeLevel >= i)
                {
                    m_DockingBayObject[i].SetActive(true);
                }
                else
                {
                    m_DockingBayObject[i].SetActive(false);
                }
            }
        }
    }
}
