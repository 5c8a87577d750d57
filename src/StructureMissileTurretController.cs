/*
 * Raises a missile turret's inherited health, shot damage, firing range and targeting range by its
 * persistent upgrade effects in Start. It does this before the base Start runs.
 */
using UnityEngine;

/// <summary>
/// Controller for the Missile Turret structure. Applies its persistent upgrades in Start, as the laser turret does.
/// </summary>
public class StructureMissileTurretController : StructureController
{
	public override void Start()
	{
		PersistentData persistentData = PersistentDataManager.GetData();

		if (m_Health)
		{
			// Each stat grows by its own fraction: 200 health with an effect of 0.1 becomes 200 +
			// 200 × 0.1 = 220, and an effect of 0 leaves it as it was.
			m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.MissileTurret_Health));
		}

		if (m_MainWeapon)
		{
			m_MainWeapon.SetShotDamage(m_MainWeapon.GetShotDamage() + m_MainWeapon.GetShotDamage() * GetUpgradePersistentDamageBoost());
			m_MainWeapon.SetFiringRangeMax(m_MainWeapon.GetFiringRangeMax() + m_MainWeapon.GetFiringRangeMax() * GetUpgradePersistentRangeBoost());
		}

		if (m_MainTargeting)
		{
			// Uses the same range effect as the firing range, so targeting range and firing range
			// keep the ratio they had.
			m_MainTargeting.m_TargetRangeMax += m_MainTargeting.m_TargetRangeMax * GetUpgradePersistentRangeBoost();
		}

		base.Start();
	}

	public override StructureType GetStructureType()
	{
		return StructureType.MissileTurret;
	}

	protected override float GetUpgradePersistentRangeBoost()
	{
		return PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.MissileTurret_Range);
	}

	protected override float GetUpgradePersistentDamageBoost()
	{
		return PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.MissileTurret_Damage);
	}
}
