/*
 * Sells fighters for crystal, builds each one at the shipyard, animates its launch and then
 * releases it. BuildFighter only raises m_OwnedUnits. Update spawns one fighter at a time whenever
 * owned fighters outnumber occupied slots, and m_BuildingUnit holds that fighter until its launch
 * finishes. Update also heals fighters in range through per-slot repair beams that drain the
 * battery. The behaviour setting switches every fighter's target tags and the structure's range
 * override.
 */
using UnityEngine;

public class StructureShipyardController : StructureController
{
    protected enum UnitBehaviour
    {
        Defending,
        Attacking,
        Repairing
    }
	public float m_DefendRange = 30;
	public int m_FighterCrystalPrice = 100;
    /// <summary>
    /// This counts paid-for fighters and is only ever incremented. When a fighter is destroyed its
    /// slot reads null, so Update rebuilds it without another payment.
    /// </summary>
    protected int m_OwnedUnits;

    /// <summary>
    /// The arrays are sized for the absolute maximum. GetNumUnitsMax limits how many slots the
    /// current upgrade level uses.
    /// </summary>
    protected GameObject[] m_Units = new GameObject[GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_MAX];
    protected RepairBeamFX[] m_RepairBeamFX = new RepairBeamFX[GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_MAX];

    protected UnitBehaviour m_UnitBehaviour;

    // Actual unit objects which launch to the player and attack/protect
    public GameObject m_FriendlyFighterPrefab;
    public GameObject m_RepairBeamPrefab;

    // Particle system
    public ParticleSystem m_BuildParticles;
    public Animation m_BuildFighter;

    // Temporarily spawned unit being built to stay with structure
    protected GameObject m_BuildingUnit;

    // Animation
    protected Animation m_Anim;
    protected bool m_bLaunchActive;
    protected Transform m_LaunchFighterNode;

    protected GameObject m_RepairObject;

    public override void Awake()
    {
        m_Anim = GetComponentInChildren<Animation>();
        m_LaunchFighterNode = transform.Find("shipyard/Dummy_fighter/dummy_fighter");

        m_RepairObject = transform.Find("shipyard/shipyard_repair").gameObject;
        m_RepairObject.SetActive(false);

        m_BuildParticles = transform.Find("shipyard/particles_build").gameObject.GetComponent<ParticleSystem>();
        m_BuildParticles.Play();

        m_BuildFighter = transform.Find("shipyard/shipyard_fighter").gameObject.GetComponent<Animation>();
        m_BuildFighter.Play();

        PersistentData pData = PersistentDataManager.GetData();
        // The persistent range boost is applied in Awake, before base.Awake. The health boost
        // happens in Start.
        m_DefendRange += m_DefendRange * pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Shipyard_Range);

        base.Awake();
    }

    public override void Start()
    {
		base.Start();

		PersistentData pData = PersistentDataManager.GetData();
		if (m_Health)
		{
			m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax() * pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Shipyard_Health));
		}

		if (m_RepairBeamPrefab)
		{
			for (int i = 0; i < GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_MAX; i++)
			{
				// One beam is created per possible slot and parented to the shipyard. Beam index i
				// always serves m_Units[i].
				GameObject repairBeamObject = Instantiate(m_RepairBeamPrefab);

				if (repairBeamObject)
				{
					repairBeamObject.transform.SetParent(transform);
					m_RepairBeamFX[i] = repairBeamObject.GetComponent<RepairBeamFX>();
				}
			}
		}

		// The initial override is the boosted defend range without level increases.
		// SetRangeOverride adds those later.
		m_RangeOverride = m_DefendRange;
	}

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        // Requiring m_BuildingUnit to be null keeps only one fighter in construction or launch at
        // a time. For example, owning 2 fighters with 1 live unit triggers one spawn.
        if (m_OwnedUnits > GetNumUsedSlots() && m_BuildingUnit == null)
        {
            Vector3 buildPos = transform.position;
            // The fighter spawns one unit lower on Z than the shipyard, rotated 180 degrees about
            // Z.
            buildPos.z -= 1;

            m_BuildingUnit = Instantiate(m_FriendlyFighterPrefab, buildPos, Quaternion.AngleAxis(180, Vector3.forward));

            if(m_BuildingUnit)
            {
                // Parent to structures
                m_BuildingUnit.transform.SetParent(StructureManager.GetFriendlyUnitParentTransform());

				// Because owned fighters outnumber used slots within GetNumUnitsMax, a free index
				// below that maximum normally exists. For example, slots [A, null, null] give
				// index 1.
				int index = GetFreeUnitIndex();
                AssignUnit(m_BuildingUnit, index);

				// Tether to structure
				FriendlyUnitController fUnit = m_BuildingUnit.GetComponent<FriendlyUnitController>();
                if (fUnit != null)
                {
                    fUnit.TetherToObject(gameObject);
                }

				Targeting[] targetings = m_BuildingUnit.GetComponents<Targeting>();
                foreach(var t in targetings)
                {
                    // A new fighter takes the tags of the current behaviour, just as
                    // SetAllUnitsTargetTags gives them to existing units.
                    t.m_TargetTags = GetTargetTagsForBehaviour();
                }

                PlayerManager.FriendlyShipBuilt();

				// The launch flag and animation are reset, so the next Launching state starts the
				// sequence fresh.
				m_bLaunchActive = false;
                if(m_Anim)
                {
                    m_Anim.Stop();
                }
            }
        }

        // The launch spans frames. The first Launching frame starts the animation and sound. Later
        // frames pin the fighter to the animated node until the clip ends, then hand it its final
        // position and free m_BuildingUnit for the next build.
        if(m_BuildingUnit && m_BuildingUnit.GetComponent<FriendlyUnitController>().GetState() == FriendlyUnitController.State.Launching)
        {
            if(!m_bLaunchActive)
            {
                m_bLaunchActive = true;

                if (m_Anim)
                {
                    m_Anim.Play();
                }

                AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.FighterLaunch);
            }
            else
            {
				Vector3 launchPos;
				if (m_LaunchFighterNode)
				{
					launchPos = m_LaunchFighterNode.position;
				}
				else
				{
					launchPos = transform.position;
				}

                if (m_Anim && m_Anim.isPlaying)
                {
                    m_BuildingUnit.transform.position = launchPos;
                }

                // With no Animation, the launch completes on the second Launching frame.
                if (m_Anim == null || m_Anim.isPlaying == false)
                {
                    m_bLaunchActive = false;

                    // The fighter prefab must carry an FUFighterController.
                    m_BuildingUnit.GetComponent<FUFighterController>().LaunchFinished(launchPos);
                    m_BuildingUnit = null;
                }
            }
        }

        bool bRepair = false;
        // Without power the beams let go of every fighter.
        bool bPowered = m_PowerBattery && m_PowerBattery.GetPower() >= GlobalDefines.STRUCTURE_SHIPYARD_HEAL_POWER_MIN;
        if (m_PowerBattery)
        {
            // Do the repairs
            for (int i = 0; i < GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_MAX; i++)
            {
                if (m_Units[i] != null && m_RepairBeamFX[i] != null)
                {
                    Health unitHealth = m_Units[i].GetComponent<Health>();
                    if (unitHealth)
                    {
                        // Range check if full
                        Vector2 distVec = unitHealth.transform.position - transform.position;
                        // RemovePower is reached only after the earlier checks pass, so charge is
                        // drained only for damaged fighters in range. The squared distance is
                        // compared with the squared limit, and the Vector2 drops Z. Each frame
                        // drains the drain speed times deltaTime and heals the heal speed times
                        // deltaTime.
                        if (bPowered && unitHealth.GetCurrentHealth() < unitHealth.GetHealthMax() && distVec.sqrMagnitude <= GlobalDefines.STRUCTURE_SHIPYARD_HEAL_DISTANCE_SQU && m_PowerBattery.RemovePower(GlobalDefines.STRUCTURE_SHIPYARD_HEAL_POWER_DRAIN_SPEED * Time.deltaTime) > 0)
                        {
                            unitHealth.ChangeHealth(GlobalDefines.STRUCTURE_SHIPYARD_HEAL_SPEED * Time.deltaTime);

                            // Visual too
                            m_RepairBeamFX[i].SetStartObject(gameObject);
                            m_RepairBeamFX[i].SetEndObject(m_Units[i]);
                            bRepair = true;
                        }
                        else
                        {
                            // Clearing both endpoints detaches the beam from a fighter that is
                            // full, out of range or unpowered.
                            m_RepairBeamFX[i].SetStartObject(null);
                            m_RepairBeamFX[i].SetEndObject(null);
                        }
                    }
                }
            }
        }

        if(m_RepairObject)
        {
            // The repair object shows if at least one fighter was healed this frame.
            m_RepairObject.SetActive(bRepair);
        }
    }

    public override bool Upgrade()
    {
		if (base.Upgrade())
        {
            // Only Defending depends on the upgrade level. Attacking and Repairing set fixed
            // overrides.
            if(m_UnitBehaviour == UnitBehaviour.Defending)
            {
                SetRangeOverride();
            }
            return true;
        }
        return false;
    }

    public override StructureType GetStructureType()
    {
        return StructureType.Shipyard;
    }

    public bool CanBuildFighter()
    {
        // The cap is compared with purchased fighters, not with live units.
        return m_FriendlyFighterPrefab != null &&
                m_CurrentState == StructureState.Normal &&
                PlayerManager.GetCrystal() >= m_FighterCrystalPrice &&
                m_OwnedUnits < GetNumUnitsMax();
    }

    public void BuildFighter()
    {
        if (CanBuildFighter())
        {
            // A purchase only raises the count and takes the crystal. Update performs the spawn.
            m_OwnedUnits++;
            PlayerManager.RemoveCrystal(m_FighterCrystalPrice);
        }
    }

    public string GetUnitBehaviourString()
    {
        switch (m_UnitBehaviour)
        {
            case UnitBehaviour.Attacking:
                return "Attacking";
            case UnitBehaviour.Defending:
                return "Defending";
            case UnitBehaviour.Repairing:
                return "Repairing";
        }
        return "Unknown";
    }

    public void NextUnitBehaviour()
    {
        // The behaviours cycle Attacking to Defending to Repairing and back. The field starts as
        // Defending, the enum's first value.
        switch (m_UnitBehaviour)
        {
            case UnitBehaviour.Attacking:
                SetUnitBehaviour(UnitBehaviour.Defending);
                break;
            case UnitBehaviour.Defending:
                SetUnitBehaviour(UnitBehaviour.Repairing);
                break;
            case UnitBehaviour.Repairing:
                SetUnitBehaviour(UnitBehaviour.Attacking);
                break;
        }
    }

    public string GetNumFightersString()
    {
        return m_OwnedUnits + "/" + GetNumUnitsMax();
    }

	public override float GetEffectivenessIncreaseForLevel(int level)
	{
		// Each upgrade adds the same fixed number of fighter slots.
		return GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_EXTRA_PER_UPGRADE;
	}

	public override float GetCurrentEffectiveness()
    {
        return GetNumUnitsMax();
    }

    protected void SetUnitBehaviour(UnitBehaviour newBhv)
    {
        m_UnitBehaviour = newBhv;
        if(m_UnitBehaviour == UnitBehaviour.Attacking)
        {
            m_RangeOverride = 0;
            SetAllUnitsTargetTags(GetTargetTagsForBehaviour());
        }
        else if(m_UnitBehaviour == UnitBehaviour.Repairing)
        {
            m_RangeOverride = GlobalDefines.STRUCTURE_SHIPYARD_HEAL_DEFEND_RANGE;
            SetAllUnitsTargetTags(GetTargetTagsForBehaviour());
        }
        else if(m_UnitBehaviour == UnitBehaviour.Defending)
        {
            SetRangeOverride();
            SetAllUnitsTargetTags(GetTargetTagsForBehaviour());
        }
    }

    protected void SetRangeOverride()
    {
        m_RangeOverride = m_DefendRange;
		// The range is rebuilt from the boosted defend range plus the increases for levels 0
		// through the current level, each scaled by the Shipyard_Range effect.
		for (int i = 0; i <= m_CurrentUpgradeLevel; i++)
        {
            m_RangeOverride += (m_UpgradeRangeIncrease[i] + m_UpgradeRangeIncrease[i] * PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Shipyard_Range));
        }
    }

    protected string[] GetTargetTagsForBehaviour()
    {
        // Attacking targets EnemyStructure. Defending and Repairing both target Enemy.
        if(m_UnitBehaviour == UnitBehaviour.Attacking)
        {
            return new string[] { "EnemyStructure" };
        }
        else
        {
            return new string[] { "Enemy" };
        }
    }

    protected void SetAllUnitsTargetTags(string[] newtags)
    {
        foreach(var unit in m_Units)
        {
            if(unit)
            {
                var targetings = unit.GetComponents<Targeting>();
                foreach(var t in targetings)
                {
                    t.m_TargetTags = newtags;
                }
            }
        }
    }

    protected int GetNumFreeSlots()
    {
        int numFree = 0;
        for (int i = 0; i < GetNumUnitsMax(); i++)
        {
            if (m_Units[i] == null)
            {
                numFree++;
            }
        }
        return numFree;
    }

    public int GetNumUsedSlots()
    {
        int numUsed = 0;
		for (int i = 0; i < GetNumUnitsMax(); i++)
		{
			if (m_Units[i] != null)
			{
				numUsed++;
			}
		}
        return numUsed;
	}

    public int GetNumUnitsMax()
    {
        // For example, a start of 2 with 1 extra slot per upgrade allows 4 fighters at level 2.
        return GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_START + GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_EXTRA_PER_UPGRADE * m_CurrentUpgradeLevel;
    }

    protected int GetFreeUnitIndex()
    {
		for(int i = 0; i < GetNumUnitsMax(); i++)
        {
            if(m_Units[i] == null)
            {
                return i;
            }
        }
        // -1 means every usable slot is taken, which AssignUnit rejects.
        return -1;
    }

    protected void AssignUnit(GameObject unitObject, int index)
    {
        // An out-of-range or already occupied index leaves the slot untouched and only logs.
        if(index >= 0 && index < GlobalDefines.STRUCTURE_SHIPYARD_NUM_UNITS_MAX && m_Units[index] == null)
        {
            m_Units[index] = unitObject;
        }
        else
        {
            Debug.Log("Assign Unit Indexing error!");
        }
    }

}
