/*
 * Extends a radar's detection range by the persistent Radar_Range effect in Start. On each Upgrade
 * it rebuilds the range from that stored starting value, and it plays its animation only while the
 * radar is enabled and has power.
 */
using UnityEngine;

public class StructureRadarController : StructureController
{
    protected float m_InitialDetectRange;
    protected Animation m_Anim;

	public override void Awake()
    {
        base.Awake();
        m_Anim = GetComponentInChildren<Animation>();
    }

    public override void Start()
    {
        base.Start();
        if (m_Radar)
        {
            float upgradeEffect = PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Radar_Range);

            m_Radar.m_DetectRangeMax += m_Radar.m_DetectRangeMax * upgradeEffect;
            // The boosted range is kept as the baseline that Upgrade rebuilds from.
            m_RangeOverride = m_InitialDetectRange = m_Radar.m_DetectRangeMax;
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (m_Radar && m_Anim)
        {
            bool bActive = (m_Radar.enabled && m_Radar.HasPower());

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
        return StructureType.Radar;
    }

	public override bool Upgrade()
	{
		if (base.Upgrade())
		{
			if (m_Radar)
			{
				float upgradeEffect = PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Radar_Range);

				// Reset
				m_RangeOverride = m_InitialDetectRange;
				// Catch up on upgrades
				for (int i = 0; i <= m_CurrentUpgradeLevel; i++)
				{
					m_RangeOverride += (m_UpgradeRangeIncrease[i] + m_UpgradeRangeIncrease[i] * upgradeEffect);
				}

				m_Radar.m_DetectRangeMax = m_RangeOverride;
			}
			return true;
		}
		return false;
	}
}
