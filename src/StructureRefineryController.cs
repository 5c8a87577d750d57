using UnityEngine;

/// <summary>
/// Controller for the Refinery structure: its Refinery sends carriers once it is built (the
/// carrier upgrade is added by the Refinery itself). The upgrade bonus is one carrier per level.
/// </summary>
public class StructureRefineryController : StructureController
{
	protected Refinery m_Refinery;

	public override void Awake()
	{
		base.Awake();

		m_Refinery = GetComponent<Refinery>();
	}

	public override void Start()
	{
		if (m_Health)
		{
			m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax() * PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Refinery_Health));
		}

		base.Start();
	}

	public override StructureType GetStructureType()
	{
		return StructureType.Refinery;
	}

	public override bool Upgrade()
	{
		if (base.Upgrade())
		{
			if (m_Refinery)
			{
				m_Refinery.AddMaxCarriers(1);
			}
			return true;
		}
		return false;
	}

	public override float GetEffectivenessIncreaseForLevel(int level)
	{
		return 1;
	}

	public override float GetCurrentEffectiveness()
	{
		return m_Refinery ? m_Refinery.m_MaxCarriers : 0;
	}
}
