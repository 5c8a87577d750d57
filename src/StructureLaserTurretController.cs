using System;
using UnityEngine;

/// <summary>
/// Controller for the Laser Turret structure. Destroys enemy incoming bombs, nukes, cluster bombers.
/// </summary>
public class StructureLaserTurretController : StructureController {
	
	/// <summary>
	/// Initializes when level is started.
	/// </summary>
	public override void Start() {
	
		// Increase this turret's stats, based on persistent upgrades.
		PersistentData persistentData = PersistentDataManager.GetData();
		
		if (m_Health) {
			m_Health.SetHealthMax(m_Health.GetHealthMax() +
				m_Health.GetHealthMax() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.LaserTurret_Health));					//Health max
		}
		
		if (m_MainWeapon) {
			// A damage of 10 with a boost of 0.3 becomes 13. The boosts come from overridable
			// methods, not direct lookups.
			m_MainWeapon.SetShotDamage(m_MainWeapon.GetShotDamage() +
				m_MainWeapon.GetShotDamage() * GetUpgradePersistentDamageBoost()); 								//Damage increase
			m_MainWeapon.SetFiringRangeMax(m_MainWeapon.GetFiringRangeMax() +
				m_MainWeapon.GetFiringRangeMax() * GetUpgradePersistentRangeBoost());							//Range max
		}
		
		if (m_MainTargeting) {
			// Targeting range grows by the same fraction as firing range, so the two stay in
			// proportion.
			m_MainTargeting.m_TargetRangeMax += m_MainTargeting.m_TargetRangeMax * GetUpgradePersistentRangeBoost();			//Targeting Range max
		}
		
		// Call base class
		base.Start();
	}
	
	/// <summary>
	/// Called every frame to update the colony structure.
	/// </summary>
	public override void Update() {
		
		// Call base class. Note that some code might override this behavior.
		base.Update();
	}
	
	/// <summary>
	/// Gets the structure's type.
	/// </summary>
	/// <returns>The structure type.</returns>
	public override StructureType GetStructureType() { 
		return StructureType.LaserTurret; 
	}
        
    /// <summary>
    /// Gets the upgrade persistent range boost.
    /// </summary>
    /// <returns>The upgrade persistent range boost.</returns>
    protected override float GetUpgradePersistentRangeBoost() {
        // This is read fresh from persistent data on every call, not cached.
        return PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.LaserTurret_Range);
    }
    
    /// <summary>
    /// Gets the upgrade persistent damage boost.
    /// </summary>
    /// <returns>The upgrade persistent damage boost.</returns>
    protected override float GetUpgradePersistentDamageBoost() {
        return PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.LaserTurret_Damage);
    }
}
