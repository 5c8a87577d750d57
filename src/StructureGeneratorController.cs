using UnityEngine;

/// <summary>
/// Controller for the Generator structure. Generates power with a timer.
/// </summary>
public class StructureGeneratorController : StructureController {

	/// <summary>
	/// The structure's animation.
	/// </summary>
	protected Animation m_Anim;

	/// <summary>
	/// Initializes controller when object is instantiated.
	/// </summary>
	public override void Awake() {
	
		// Call base class first
		base.Awake();
		
		m_Anim = GetComponentInChildren<Animation>();
	}
	
	/// <summary>
	/// Initializes when level is started.
	/// </summary>
	public override void Start() {
		
		// Increase this generator's stats, based on persistent upgrades.
		PersistentData persistentData = PersistentDataManager.GetData();
		
		if (m_Health) {
			// The upgrade effect is a fraction added on top of the current value, so a max of 100
			// with an effect of 0.25 becomes 125. All boosts are applied before base.Start() runs.
			m_Health.SetHealthMax(m_Health.GetHealthMax() +
				m_Health.GetHealthMax() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.PowerGenerator_Health));					//Health max
		}
		
		if (m_PowerGenerator) {
			// Speed and power max scale independently. A speed of 4 with an effect of 0.5 becomes
			// 6.
			m_PowerGenerator.SetPowerGenSpeed(m_PowerGenerator.GetPowerGenSpeed() +
				m_PowerGenerator.GetPowerGenSpeed() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.PowerGenerator_Speed)); 		//Gen speed
			m_PowerGenerator.SetPowerMax(m_PowerGenerator.GetPowerMax() +
				m_PowerGenerator.GetPowerMax() * persistentData.PersistentUpgradeGetEffect((int)PersistentUpgradeType.PowerGenerator_Capacity));			//Power max
			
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
	/// Sets a new state for the structure.
	/// </summary>
	/// <param name="newState">New state for the structure.</param>
	public override void SetState(StructureState newState) {
	
		// If the state actually changed, do stuff.
		if (newState != m_CurrentState) {
		
			// Turn off generator animation, if it's building or placing
			if (newState == StructureState.Building || newState == StructureState.Placing) {
			
				// Runs only when the state really changes, so repeated calls never restart the
				// animation. A structure with no Animation child just skips this.
				if (m_Anim) {
					m_Anim.Stop();
				}
			}
		
			// Turn on generator animation, if it's going into normal state.
			else if (newState == StructureState.Normal) {
				if (m_Anim) {
					m_Anim.Play();
				}		
			}
		}
	
		// Call base version to finish setting the new state
		base.SetState(newState);
	}
	
	/// <summary>
	/// Gets the structure's type.
	/// </summary>
	/// <returns>The structure type.</returns>
	public override StructureType GetStructureType() { 
		return StructureType.PowerGenerator; 
	}

	
	/// <summary>
	/// Determines whether this structure can build right now.
	/// </summary>
	/// <returns>true if the structure can build; otherwise, false.</returns>
	public override bool CanBuild() {
	
		// A structure with no power node can never build, even when the base allows it. It also
		// needs at least one active build power link.
		if (base.CanBuild() && m_PowerNode) {
			return m_PowerNode.GetNumActiveBuildPowerLinks() > 0;
		}
		
		return false;
	}

	/// <summary>
	/// Upgrades the structure if possible to next upgrade level, to increase effectiveness.
	/// Children must implement effectiveness upgrading.
	/// </summary>
	public override bool Upgrade() {
		
		// Call parent Upgrade behavior
		if (base.Upgrade()) {
			
			// Increase power generation speed
			if (m_PowerGenerator) {
				// Each level-up adds to the current speed, so gains build up over levels. The
				// added amount carries the same persistent boost as the base speed.
				m_PowerGenerator.m_PowerGenSpeed += 
					GetEffectivenessIncreaseForLevel(m_CurrentUpgradeLevel);
			}
			
			return true;
		}
	
		return false;
	}

	/// <summary>
	/// Gets the structure effectiveness for a given upgrade level.
	/// For ex. 10 for laser damage, or 20 for weapon ROF
	/// </summary>
	/// <returns>The effectiveness.</returns>
	public override float GetEffectivenessIncreaseForLevel(int level) {
		
		// The level must be a valid index into m_UpgradeDamageIncrease. An increase of 2 with an
		// effect of 0.5 gives 3.
		return m_UpgradeDamageIncrease[level] + m_UpgradeDamageIncrease[level] * 
				PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.PowerGenerator_Speed); 	//Gen speed
	}
	
	/// <summary>
	/// Gets the current structure effectiveness for the current upgrade level.
	/// </summary>
	/// <returns>The current effectiveness.</returns>
	public override float GetCurrentEffectiveness() {
	
		// This reports the live speed, with the persistent boost and all level-ups included.
		return m_PowerGenerator.m_PowerGenSpeed; 
	}
}
