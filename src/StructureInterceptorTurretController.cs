using System;
using UnityEngine;

/// <summary>
/// Controller for the Interceptor Turret structure. Destroys enemy incoming bombs, nukes, cluster bombers.
/// </summary>
public class StructureInterceptorTurretController : StructureController {
	
	/// <summary>
	/// Initializes controller when object is instantiated.
	/// </summary>
	public override void Awake() {
		
		// Handle multiple lasers possibilities. In Awake, much before Weapon.Start() functions are called.

		// Destroy Targeting components to get down to the not-destroyed amount of lasers requested.
		int numLasersRequested = 1 + (int)PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.InterceptorTurret_Num_Lasers);
		// The effect is cut to an int, so an effect of 1.7 gives 2 lasers. A count outside 1..3 is
		// only logged, and every component is kept. At exactly 3 nothing is removed.
		if (numLasersRequested < 1 || numLasersRequested > 3) {
			Debug.LogError("Intercetor bad number of lasers: " + numLasersRequested);
		}
		else if (numLasersRequested < 3) {
			
			// Get all Targeting components
			Targeting[] targetings = gameObject.GetComponents<Targeting>();
			Weapon[] weapons = gameObject.GetComponents<Weapon>();
			
			// Destroy Targeting components after the allowed number.
			foreach (Targeting targeting in targetings) {
				// Group IDs count from 0. With 2 requested, groups 0 and 1 stay and groups 2 and
				// up are removed.
				if (targeting.m_GroupID >= numLasersRequested) {
					Destroy(targeting);
				}
			}
			
			// Destroy Weapon components after the allowed number.
			foreach (Weapon weapon in weapons) {
				if (weapon.m_GroupID >= numLasersRequested) {
					Destroy(weapon);
				}
			}
		}
		
		// Call base class.
		base.Awake();
	}
	
	/// <summary>
	/// Initializes when level is started.
	/// </summary>
	public override void Start() {
	
		// Increase this turret's stats, based on persistent upgrades.
		PersistentData persistentData = PersistentDataManager.GetData();
		
		if (m_Health) {
			m_Health.SetHealthMax(m_Health.GetHealthMax() +
				m_Health.GetHealthMax() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.InterceptorTurret_Health));					//Health max
		}

		// Update items across all laser groups
		// The main weapon's range before any boost: the main weapon is one of the groups.
		float rangeMax = m_MainWeapon.GetFiringRangeMax();
		foreach (Weapon weapon in m_Weapons) {
			// This skips entries that are null or already destroyed, since a destroyed Unity
			// object tests as false.
			if (weapon) {
				// Every group gets the main weapon's boosted range instead of its own, so all
				// lasers share one firing range.
				weapon.SetFiringRangeMax(rangeMax +
					rangeMax * GetUpgradePersistentRangeBoost());						//Range max
			}
		}
		
		// Update items across all laser groups
		foreach (Targeting targeting in m_Targetings) {
			if (targeting) {
				// Each targeting range scales from its own value, so 50 with an effect of 0.2
				// becomes 60.
				targeting.m_TargetRangeMax += targeting.m_TargetRangeMax * GetUpgradePersistentRangeBoost();		//Targeting Range max
			}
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
		return StructureType.InterceptorTurret; 
	}
	
    /// <summary>
    /// Gets the upgrade persistent range boost.
    /// </summary>
    /// <returns>The upgrade persistent range boost.</returns>
    protected override float GetUpgradePersistentRangeBoost() {
        // One effect drives both the weapon and the targeting ranges.
        return PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.InterceptorTurret_Range);
    }
}
