/*
 * Ties a mining structure's visuals, status and lifecycle to its Miner component. Awake caches the
 * child components and switches the effects off before the base setup runs. Start scales max
 * health and mining speed by persistent upgrade effects. Each frame, Update makes the beam, glow,
 * animations and audio follow IsMining, feeds the status object, and reports to StructureManager
 * once when mining is done. SetState disables the Miner while placing, and on entering Normal
 * enables it and picks the closest Refinery. Upgrade adds a per-level speed increase, scaled by
 * the same persistent Miner_Speed effect.
 */
using UnityEngine;

public class StructureMinerController : StructureController
{
    protected Miner m_Miner;
    protected Animation m_Animation;
	protected LineRenderer m_Beam;
	protected Transform m_BeamMesh;
	protected SpriteRenderer m_ActiveGlow;
	protected Transform m_GlowScaleObject;
	protected Animator m_PowerUpDownAnim;
	protected AudioSource m_ActiveAudio;

	protected bool m_bFinishedMining;

	public override void Awake() {
        m_Miner = GetComponent<Miner>();
		m_Animation = GetComponentInChildren<Animation>();
		m_Beam = GetComponentInChildren<LineRenderer>();
		m_BeamMesh = transform.Find("AimRotator/miningBeam/miningBeamMesh");
		m_ActiveGlow = GetComponentInChildren<SpriteRenderer>();
		m_GlowScaleObject = transform.Find("AimRotator/PowerUpDownAnim/GlowScaler");
		m_PowerUpDownAnim = GetComponentInChildren<Animator>();
		m_ActiveAudio = GetComponent<AudioSource>();

		ActivateFX(false);

		base.Awake();
    }

    // Start is called before the first frame update
    public override void Start()
    {
        PersistentData pData = PersistentDataManager.GetData();
        if (m_Health)
        {
            // The persistent effect is a fraction added on top of the base value: a max of 100
            // with an effect of 0.2 becomes 100 + 100 * 0.2 = 120. This runs before base.Start.
            m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax()*pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Miner_Health));
        }
        if(m_Miner)
        {
            // Mining speed is scaled the same way, so a speed of 10 with an effect of 0.5 becomes
            // 15.
            m_Miner.SetMiningSpeed(m_Miner.GetMiningSpeed() + m_Miner.GetMiningSpeed() * pData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Miner_Speed));
        }

        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if(m_Miner)
        {
            // The effects track IsMining on every frame, so they switch with the miner's own
            // activity rather than with the structure state.
            ActivateFX(m_Miner.IsMining());
        }

        if(m_StructureStatusObject != null)
        {
            if(GetState() == StructureState.Normal)
            {
                // The disabled flag is driven from the miner only in Normal state. A miner that is
                // switched off, or whose storage is full, shows as disabled. The full flag is
                // refreshed in every state.
                m_StructureStatusObject.SetDisabled(!m_Miner.enabled || m_Miner.IsStorageFull());
            }
            m_StructureStatusObject.SetFull(m_Miner.IsStorageFull());
        }

        // The latch makes StructureManager.MinerFinished fire once per miner, even though
        // HasFinishedMining keeps returning true on later frames.
        if(!m_bFinishedMining && HasFinishedMining())
        {
            m_bFinishedMining = true;
            StructureManager.MinerFinished();
        }
    }

    public override StructureType GetStructureType()
    {
        return StructureType.Miner;
    }

    public override void SetState(StructureState newState)
    {
        // The previous state is captured before the base call, so the reactions below run only
        // when the state actually changes.
        StructureState oldState = m_CurrentState;

        base.SetState(newState);

        if(oldState != newState)
        {
            if(newState == StructureState.Placing)
            {
				// While placing, mining and effects stay off and targeting is enabled, because
				// CanBuild needs a current target.
				if (m_Miner) m_Miner.enabled = false;
				ActivateFX(false);
                if (m_MainTargeting)
                {
                    m_MainTargeting.enabled = true;
                }
            }
            else if(newState == StructureState.Normal)
            {
                if (m_Miner)
                {
                    m_Miner.enabled = true;

                    // The scene is searched for refineries only at the moment the miner goes live.
                    Refinery[] refineries = FindObjectsOfType<Refinery>();
                    m_Miner.SelectClosestRefinery(refineries);
                }
                StructureManager.MinersUpdateEnabled();
            }
        }
    }

    public override void UserSelect(bool bSelect)
    {
        base.UserSelect(bSelect);
    }

    public override void UserDisable(bool bDisabled)
    {
        base.UserDisable(bDisabled);

        // A user toggle affects the Miner only in Normal state, so a miner that is still being
        // placed stays off.
        if(GetState() == StructureState.Normal && m_Miner)
        {
            m_Miner.enabled = !m_bUserDisabled;
        }
    }

    public override bool CanBuild()
    {
        // Building also requires that targeting reports a current target.
        return  base.CanBuild() && m_MainTargeting &&
                m_MainTargeting.GetCurrentTarget();
    }

    public override bool Upgrade()
    {
        if(base.Upgrade())
        {
            if(m_Miner)
            {
                // The new level's increase is added to a speed that already includes the Start
                // scaling. For example, speed 13 with a level increase of 2 and an effect of 0.5
                // gives 13 + 2 + 1 = 16.
                m_Miner.m_MiningSpeed += GetEffectivenessIncreaseForLevel(m_CurrentUpgradeLevel);
            }
            return true;
        }
        return false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The manager is told to refresh its miner bookkeeping after the base teardown.
        StructureManager.MinersUpdateEnabled();
    }

    public bool HasFinishedMining()
    {
        // Mining counts as finished only in Normal state, with no target left and nothing stored,
        // so every mined crystal has been delivered.
        if( GetState() == StructureState.Normal &&
            m_MainTargeting && m_Miner)
        {
            return  m_MainTargeting.GetCurrentTarget() == null &&
                    m_Miner.GetStoredCrystal() == 0;
        }
        return false;
    }

	public override float GetEffectivenessIncreaseForLevel(int level)
	{
		// The per-level entries of m_UpgradeDamageIncrease serve as mining-speed increases, each
		// boosted by the persistent Miner_Speed fraction.
		return m_UpgradeDamageIncrease[level] + m_UpgradeDamageIncrease[level] * PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Miner_Speed);
	}

	public override float GetCurrentEffectiveness()
    {
        return m_Miner.m_MiningSpeed;
    }

	/// <summary>
	/// Switches all mining effects together. When there is a target, it stretches the beam to the
	/// target's distance and moves the glow onto it.
	/// </summary>
	protected void ActivateFX(bool bActivate)
	{
		if (m_Animation)
		{
			m_Animation.enabled = bActivate;
		}
		if (m_ActiveGlow)
		{
			m_ActiveGlow.enabled = bActivate;
		}
		if (m_PowerUpDownAnim)
		{
			if (bActivate)
			{
				m_PowerUpDownAnim.Play("miner_powerUp");
			}
			else
			{
				m_PowerUpDownAnim.Play("miner_powerDown");
			}
		}
		if(m_Beam)
		{
			m_Beam.enabled = bActivate;
			if(m_BeamMesh)
            {
				m_BeamMesh.gameObject.SetActive(bActivate);
			}
			if(m_MainTargeting)
            {
				GameObject targetObject = m_MainTargeting.GetCurrentTarget();
				if (targetObject)
				{
					float distance = Vector3.Distance(transform.position, targetObject.transform.position);
					// The beam's second point is placed at that distance along local Y.
					m_Beam.SetPosition(1, new Vector3(0, distance, 0));
					m_ActiveGlow.transform.position = targetObject.transform.position;
					if (m_GlowScaleObject)
					{
						m_GlowScaleObject.transform.localScale = targetObject.transform.localScale;
                    }
					if(m_BeamMesh)
                    {
						// The mesh keeps a fixed 1.75 width on X and Y and stretches its Z scale
						// to the miner-to-target distance.
						m_BeamMesh.transform.localScale = new Vector3(1.75f, 1.75f, 1f * (transform.position - targetObject.transform.position).magnitude);
					}
				}
			}
		}

		if(m_ActiveAudio)
        {
			// Play or Stop is called only when the playing state differs, so the clip is not
			// restarted every frame.
			if(m_ActiveAudio.isPlaying != bActivate)
            {
				if(bActivate)
                {
					m_ActiveAudio.Play();
				}
				else
                {
					m_ActiveAudio.Stop();
                }
			}
		}
	}
}
