/*
 * Runs a placeable structure through its Placing, Building and Normal states, and handles its
 * price, upgrade and refund rules. Awake caches the optional sibling components, Start creates the
 * status overlay and audio, and PostStart walks a preplaced structure through every state. Each
 * frame, Update does one of two things by state. While placing, it shows the blocked-spot overlay
 * and power links from the trigger overlap count. While building, it pulls power from a path-found
 * generator and turns it into health until full, then switches to Normal. SetState owns the
 * per-state setup of components, collision, materials and targetability.
 */
using UnityEngine;
using System;

public class StructureController : ObjectController
{

	public string m_DisplayName = "Struc";

	/// <summary>
	/// Upgrade tables are indexed by level. Index 0 is the price Build charges, and each higher
	/// index is the price of reaching that level. The range and damage entries are added to the
	/// targeting and weapon stats when that level is reached.
	/// </summary>
	public int[] m_UpgradeCrystalPrices = new int[(int)StructureUpgradeLevel.UpgradeLevelMax];
	public float[] m_UpgradeRangeIncrease = new float[(int)StructureUpgradeLevel.UpgradeLevelMax];
	public float[] m_UpgradeDamageIncrease = new float[(int)StructureUpgradeLevel.UpgradeLevelMax];

	public bool m_Sellable = true;
	/// <summary>
	/// Cleared through SetBuildingEnabled; while false, the Building branch of Update drains no
	/// power, so construction pauses.
	/// </summary>
	protected bool m_bUserBuildingEnabled = true;

	/// <summary>
	/// Init and PrePlaced are not applied in Start: PrePlaced is handled in PostStart, and any
	/// other value is set directly in Start.
	/// </summary>
	public StructureState m_OverrideStartState = StructureState.Init;

	public Material[] m_BuildStateMaterial = null;
	public AudioSource m_ActiveAudioSource = null;

	/********/

	protected StructureState m_CurrentState = StructureState.Init;
	/// <summary>
	/// Number of overlapping trigger contacts while placing; any positive count makes CanBuild
	/// false. CollisionDisable resets it to 0 when the collider stops being a trigger.
	/// </summary>
	protected int m_Colliding = 0;
	/// <summary>
	/// Countdown to the next generator path-find; m_BuildGen holds that search's result, and null
	/// means no reachable generator.
	/// </summary>
	protected float m_BuildTimer = 0.0f;
	protected PowerGenerator m_BuildGen = null;

	/// <summary>
	/// Index into the upgrade tables, from Upgrade0 up to UpgradeLevelMax - 1.
	/// </summary>
	protected int m_CurrentUpgradeLevel = (int)StructureUpgradeLevel.Upgrade0;
	protected GameObject m_CantPlaceBuildObj = null;
	protected bool m_bUserDisabled = false;
	protected GameObject m_BuildFXObject = null;
	protected GameObject m_BuildFXAudioObject = null;
	protected StructureStatus m_StructureStatusObject = null;
	protected GameObject m_InvincibilityFXObject = null;

	protected PowerNode m_PowerNode = null;
	protected PowerGenerator m_PowerGenerator = null;
	protected PowerBattery m_PowerBattery = null;
	protected Radar m_Radar = null;
	protected UIUpgrade m_UIUpgrade = null;
	protected TurretRotator m_TurretRotator = null;

	/******/

	public override void Awake()
	{
		base.Awake();

		// Any of these lookups may return null; each reference is tested before use.
		m_PowerNode = (PowerNode)GetComponent(typeof(PowerNode));
		m_PowerGenerator = (PowerGenerator)GetComponent(typeof(PowerGenerator));
		m_PowerBattery = (PowerBattery)GetComponent(typeof(PowerBattery));
		m_Radar = (Radar)GetComponent(typeof(Radar));
		m_UIUpgrade = (UIUpgrade)GetComponentInChildren(typeof(UIUpgrade));
		m_TurretRotator = (TurretRotator)GetComponent(typeof(TurretRotator));
	}

	public override void Start()
	{
		base.Start();

		// Created before anything in Update or SetBuildingEnabled touches m_StructureStatusObject.
		CreateStructureStatusObject();

		if (m_ActiveAudioSource == null)
		{
			// An audio child is spawned only when no source was assigned; if spawning fails,
			// UserSelect simply skips the active sound.
			GameObject BuildActiveAudioObj = FXManager.SpawnStructureActiveAudioFXPrefab(transform);
			if (BuildActiveAudioObj)
			{
				m_ActiveAudioSource = BuildActiveAudioObj.GetComponent<AudioSource>();
			}
		}

		if (m_OverrideStartState != StructureState.Init
		&& m_OverrideStartState != StructureState.PrePlaced)
		{
			SetState(m_OverrideStartState);
		}
	}

	public override void PostStart()
	{
		base.PostStart();

		// For preplaced structures
		if (m_OverrideStartState == StructureState.PrePlaced)
		{
			// Stepping through each state runs every transition's setup in order. Placing creates
			// the links, the update picks connections, Building adds the node to the network, and
			// Normal restores materials and enables weapons.
			SetState(StructureState.Placing);
			if (m_PowerNode)
			{
				m_PowerNode.UpdatePlacingModePowerLinks();
			}
			SetState(StructureState.Building);
			SetState(StructureState.Normal);
			// Building set the 20% health a construction starts at; a preplaced structure is built.
			m_Health.SetCurrentHealth(m_Health.GetHealthMax());
			m_OverrideStartState = StructureState.Init;
		}
	}

	public override void Update()
	{
		base.Update();

		if (m_CurrentState == StructureState.Placing)
		{
			UpdateCantPlaceOverlayObject();

			// Update Power Links Cutoffs
			if (m_PowerNode)
			{
				// A positive count means the spot is blocked, so links are cut instead of
				// previewed.
				if (m_Colliding <= 0)
				{
					m_PowerNode.UpdatePlacingModePowerLinks();
				}
				else
				{
					m_PowerNode.DeactivateAllPowerLinks();
				}
			}
		}
		else if (m_CurrentState == StructureState.Building)
		{
			bool bPowerDrain = false;
			if (m_Health && m_PowerNode && m_bUserBuildingEnabled)
			{
				// Ratio of the current max health to the unmodified max; for example, a max raised
				// from 100 to 150 gives 1.5. Power needed is divided by it and health gained is
				// multiplied by it, so a boosted structure starting at 20% needs the same power as
				// an unboosted one.
				float healthMaxFactor = m_Health.m_HealthMax / m_Health.GetInitialUnmodifiedHealthMax();

				// max drain speed: 2.5 total structure health per second
				// not include any healthMaxFactor
				float missingHealth = m_Health.m_HealthMax - m_Health.GetCurrentHealth();
				// Power still needed to finish the build. Each power unit adds 0.25 *
				// healthMaxFactor health. For example, with HealthMax 100, factor 1 and health 20,
				// the 80 missing health needs 80 / 0.25 = 320 power.
				float constructionPowerRequired = (missingHealth / GlobalDefines.STRUCTURE_BUILD_HEALTH_POWER_MULTI) / healthMaxFactor;
				// Per-frame request, capped at the power still needed so the last frame asks only
				// for the remainder.
				float drainSpeed = GlobalDefines.STRUCTURE_BUILD_POWER_DRAIN_SPEED * Time.deltaTime;
				if (drainSpeed > constructionPowerRequired) {
					drainSpeed = constructionPowerRequired;
				}

				// Find the closest power node
				m_BuildTimer -= Time.deltaTime;
				if (m_BuildTimer <= 0.0f)
				{
					m_BuildTimer += GlobalDefines.CMP_POWER_NODE_PATHFIND_TIME * UnityEngine.Random.Range(0.5f, 1.0f);
					m_BuildGen = m_PowerNode.PathFindToGenerator();
				}

				// Remove power
				if (m_BuildGen)
				{
					// The floor keeps each request above zero even when the cap leaves only a tiny
					// or zero amount.
					if (drainSpeed < 0.0001f)
					{
						drainSpeed = 0.0001f;
					}
					// RemovePower returns the amount actually taken, which may be less than asked.
					// Only that amount becomes health, and any positive amount turns on the drain
					// icon.
					float resultSpeed = m_BuildGen.RemovePower(drainSpeed);
					bPowerDrain = resultSpeed > 0.0f;

					// Change health
					m_Health.ChangeHealth(resultSpeed * GlobalDefines.STRUCTURE_BUILD_HEALTH_POWER_MULTI * healthMaxFactor);

					// Finish building the structure once it is done
					if (m_Health.GetCurrentHealth() >= m_Health.m_HealthMax)
					{
						// The quest is notified before SetState, while the structure is still in
						// Building.
						DailyQuestManager.NotifyStructureBuilt(GetStructureType());
						SetState(StructureState.Normal);
					}
				}

				// Construction fill level from the collider's z extent: fill = height - coef * 1.5
				// * height. For example, height 2 at 20% health gives 2 - 0.6 = 1.4, and full
				// health gives -1.
				float height = GetComponent<Collider>().bounds.size.z;

				float constructionCoef = m_Health.GetCurrentHealth() / m_Health.m_HealthMax;
				m_MaterialManager.SetMaterialHealthFill(height - (constructionCoef * (height * 1.5f)));
			}

			// Update Power drain FX
			if (m_Health && m_CurrentState == StructureState.Building)
			{
				m_Health.SetHealthBarPowerDrainIcon(bPowerDrain);
			}
		}

		// Update Power Link Display //
		if (m_StructureStatusObject != null)
		{
			if (m_CurrentState == StructureState.Building
			|| m_CurrentState == StructureState.Normal
			|| m_CurrentState == StructureState.Placing)
			{
				if (m_CurrentState == StructureState.Placing)
				{
					// Set power cut
					if (m_PowerNode != null)
					{
						// Power is shown low in three cases: while placing when no build link is
						// active, while building when no generator was found, and in Normal when
						// the battery is below 15%.
						m_StructureStatusObject.SetPowerLow(m_PowerNode.GetNumActiveBuildPowerLinks() == 0);
					}
				}
				else if (m_CurrentState == StructureState.Building)
				{
					// Set power cut
					m_StructureStatusObject.SetPowerLow(m_BuildGen == null);
				}
				else
				{
					// Set power low
					if (m_PowerBattery != null)
					{
						m_StructureStatusObject.SetPowerLow(m_PowerBattery.GetPowerCoef() < 0.15f);
					}
				}
			}
		}

		// Invincibility
		bool bInvincible = StructureManager.IsStructureInvulnerabilityActive();
		// Invulnerability is polled every frame from the global flag. The FX is spawned once,
		// outside Placing, and removed when the flag clears.
		m_Health.SetInvulnerable(bInvincible);
		if (bInvincible && m_InvincibilityFXObject == null
		&& GetState() != StructureState.Placing)
		{
			m_InvincibilityFXObject = FXManager.SpawnStructureInvincibilityFX(transform);
		}
		if (!bInvincible && m_InvincibilityFXObject != null)
		{
			m_InvincibilityFXObject.GetComponent<InvincibilityFX>().Destroy();
			m_InvincibilityFXObject = null;
		}

		UpdateRotateToTarget();
	}

	public override void Kill()
	{
		// The quest is notified only on the first Kill, so repeated calls count once.
		if (!IsKilled())
		{
			DailyQuestManager.NotifyStructureDestroyed(GetStructureType());
		}

		base.Kill();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Destroying a structure mid-build leaves Building without SetState, so the manager is
		// told here, as SetState does on entering or leaving Building.
		if (GetState() == StructureState.Building)
		{
			StructureManager.ConstructionUpdateEnabled();
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		m_Colliding++;
	}

	public virtual void OnTriggerExit(Collider other)
	{
		m_Colliding--;
	}

	public virtual void OnTriggerStay(Collider other)
	{
	}

	public override void UserSelect(bool bSelect)
	{
		base.UserSelect(bSelect);

		// The build audio takes precedence while it exists. Once SetState(Normal) destroys it,
		// Unity's null check fails and selection plays the active source instead.
		if (m_BuildFXAudioObject)
		{
			AudioSource BuildAS = (AudioSource)m_BuildFXAudioObject.GetComponent(typeof(AudioSource));
			if (BuildAS)
			{
				if (bSelect)
				{
					BuildAS.Play();
				}
				else
				{
					BuildAS.Stop();
				}
			}
		}
		else if (m_ActiveAudioSource)
		{
			if (bSelect)
			{
				m_ActiveAudioSource.Play();
			}
			else
			{
				m_ActiveAudioSource.Stop();
			}
		}

		if (m_Health)
		{
			m_Health.ShowHealthBar(bSelect);
		}
		if (m_PowerBattery)
		{
			m_PowerBattery.ShowPowerBar(bSelect);
		}
		if (m_PowerGenerator)
		{
			m_PowerGenerator.ShowPowerBar(bSelect);
		}
	}

	public virtual void UserDisable(bool bDisabled)
	{
		// Honored only in Normal and ignored otherwise; disabling also switches off the battery
		// component.
		if (GetState() == StructureState.Normal)
		{
			m_bUserDisabled = bDisabled;
			if (m_PowerBattery)
			{
				m_PowerBattery.enabled = !bDisabled;
			}
		}
	}

	public virtual StructureType GetStructureType()
	{
		return StructureType.Unknown;
	}

	public StructureState GetState()
	{
		return m_CurrentState;
	}

	public virtual void SetState(StructureState newState)
	{
		// Setting the current state again does nothing, not even the manager notification.
		if (newState != m_CurrentState)
		{
			StructureState prevState = m_CurrentState;

			if (newState == StructureState.Placing)
			{
				// Placing turns off weapons, targeting, the generator and the radar. It makes the
				// collider a trigger so overlaps update m_Colliding, and makes the structure
				// untargetable.
				Utils.MultiComponentSetEnabled(m_Weapons, false);
				Utils.MultiComponentSetEnabled(m_Targetings, false);
				if (m_PowerGenerator)
				{
					m_PowerGenerator.enabled = false;
				}
				if (m_Radar)
				{
					m_Radar.enabled = false;
				}
				if (m_PowerNode)
				{
					m_PowerNode.CreatePowerLinks();
				}

				CollisionEnable();
				CreateRangeOverlay();
				CreateCantPlaceOverlayObject();
				m_MaterialManager.SetAllMaterials(m_BuildStateMaterial);

				if (m_BuildFXObject == null)
				{
					m_BuildFXObject = FXManager.SpawnBuildFX(transform);
				}
				if (m_BuildFXAudioObject == null)
				{
					m_BuildFXAudioObject = FXManager.SpawnStructureBuildAudioFX(transform);
				}

				m_IsTargetable = false;
			}
			else if (newState == StructureState.Building)
			{
				// Building makes collision solid, disables the pathfinder node until Normal, and
				// starts health at 20% of max. The range overlay is kept only while selected.
				m_Health.UseHealFX(false);
				m_Health.SetHealthBarStyle(UIBar.Type.Timer, false);
				if (m_PowerNode)
				{
					m_PowerNode.AddNodeToNetwork();
					m_PowerNode.GetPathFinderNodeObject().SetEnabled(false);
				}

				CollisionDisable();
				
				if (m_Health)
				{
					m_Health.SetCurrentHealth(0.2f * m_Health.m_HealthMax);
				}
				if (!IsUserSelected())
				{
					DestroyRangeOverlay();
				}
				DestroyCantPlaceOverlayObject();
				
				m_IsTargetable = true;
			}
			else if (newState == StructureState.Normal)
			{
				// Normal restores the materials, removes the build FX and turns gameplay
				// components back on.
				m_MaterialManager.SetAllMaterialsToDefault();

				if (m_BuildFXObject)
				{
					Destroy(m_BuildFXObject);
				}

				if (m_BuildFXAudioObject)
				{
					Destroy(m_BuildFXAudioObject);
				}

				m_Health.UseHealFX(true);
				m_Health.SetHealthBarPowerDrainIcon(false);
				m_Health.SetHealthBarStyle(UIBar.Type.Normal, false);
				
				Utils.MultiComponentSetEnabled(m_Weapons, true);
				Utils.MultiComponentSetEnabled(m_Targetings, true);
				if (m_PowerGenerator)
				{
					m_PowerGenerator.enabled = true;
				}
				if (m_Radar)
				{
					m_Radar.enabled = true;
				}
				if (!IsUserSelected())
				{
					DestroyRangeOverlay();
				}
				if (m_PowerNode)
				{
					m_PowerNode.AddNodeToNetwork();
					m_PowerNode.GetPathFinderNodeObject().SetEnabled(true);
				}

				CollisionDisable();

				m_IsTargetable = true;
			}
			
			// The manager is notified on entering or leaving Building, after m_CurrentState holds
			// the new value.
			m_CurrentState = newState;
			
			// Notify the structure manager of construction
			if (prevState == StructureState.Building || newState == StructureState.Building)
			{
				StructureManager.ConstructionUpdateEnabled();
			}
		}
	}

	public virtual bool CanBuild()
	{
		return m_Colliding <= 0;
	}

	public void Build()
	{
		// Building on a blocked spot destroys the placement object instead, and no crystal is
		// charged.
		if (!CanBuild())
		{
			Destroy(gameObject);
			return;
		}

		SetState(StructureState.Building);
		PlayerManager.RemoveCrystal(m_UpgradeCrystalPrices[(int)StructureUpgradeLevel.Upgrade0]);
		
		MetricsManager.GameplayStructurePlaced(GetStructureType());
	}

	public void SetBuildingEnabled(bool enabled)
	{
		m_bUserBuildingEnabled = enabled;

		if (m_StructureStatusObject != null)
		{
			m_StructureStatusObject.SetDisabled(!enabled);
		}
	}

	public bool GetBuildingEnabled()
	{
		return m_bUserBuildingEnabled;
	}

	public bool CanHeal()
	{
		return m_CurrentState == StructureState.Normal
			&& m_Health && m_Health.GetCurrentHealth() < m_Health.m_HealthMax;
	}

	public int GetSellPrice()
	{
		if (CanSell())
		{
			// The refund covers every price up to the current level. It is paid in full while
			// building, and otherwise scaled by health * 0.75. For example, prices 100 and 50 at
			// level 1 with health 60/100 give 150 * 0.6 * 0.75 = 67.5, truncated to 67.
			float upgradePriceCounter = 0.0f;
			for (int i = 0; i <= m_CurrentUpgradeLevel; ++i)
			{
				upgradePriceCounter += m_UpgradeCrystalPrices[i];
			}

			float refundFactor;
			if (m_CurrentState == StructureState.Building)
			{	// Refund the resources as we were building this structure to begin with
				refundFactor = 1.0f;
			}
			else
			{
				refundFactor = m_Health.GetCurrentHealth() / m_Health.GetHealthMax() * 0.75f;
			}

			return (int)(upgradePriceCounter * refundFactor);
		}

		return 0;
	}

	public void Sell()
	{
		if (CanSell())
		{
			AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.Sell);
			PlayerManager.AddCrystal(GetSellPrice());

			MetricsManager.GameplayStructureSold(GetStructureType());
			Destroy(gameObject);
		}
	}

	public bool CanSell()
	{
		return m_Sellable;
	}

	public int GetUpgradePrice()
	{
		// Price of the next level, or 0 when already at the top.
		if (m_CurrentUpgradeLevel < (int)StructureUpgradeLevel.UpgradeLevelMax - 1)
		{
			return m_UpgradeCrystalPrices[m_CurrentUpgradeLevel + 1];
		}
		return 0;
	}

	public bool CanUpgrade()
	{
		// Upgrading needs three things: a next level, a positive price for it, and enough crystals
		// to pay.
		if (m_CurrentUpgradeLevel < (int)StructureUpgradeLevel.UpgradeLevelMax - 1
		   && m_UpgradeCrystalPrices[m_CurrentUpgradeLevel + 1] > 0
		   && PlayerManager.GetCrystal() >= m_UpgradeCrystalPrices[m_CurrentUpgradeLevel + 1])
		{
			return true;
		}
		return false;
	}

	public int GetCurrentUpgradeLevel()
	{
		return m_CurrentUpgradeLevel;
	}

	public bool IsMaxUpgradeLevel()
	{
		// Power nodes always report the top level.
		if (GetStructureType () == StructureType.PowerNode) {
			return true;
		}
		return m_CurrentUpgradeLevel >= (int)StructureUpgradeLevel.UpgradeLevelMax - 1;
	}

	public virtual bool Upgrade()
	{
		if (CanUpgrade())
		{
			// The level is raised first, so the stat bonuses, UI and price below all use the new
			// level's entries.
			m_CurrentUpgradeLevel++;

			if (m_MainTargeting)
			{
				m_MainTargeting.m_TargetRangeMax += GetRangeIncreaseForLevel(m_CurrentUpgradeLevel);
			}
			if (m_MainWeapon)
			{
				m_MainWeapon.m_ShotDamage += GetEffectivenessIncreaseForLevel(m_CurrentUpgradeLevel);
			}

			// An upgrade also fully heals a damaged structure in Normal.
			if (CanHeal())
			{
				m_Health.SetCurrentHealth(m_Health.GetHealthMax());
			}
			if (m_UIUpgrade)
			{
				m_UIUpgrade.SetToUpgradeLevel(m_CurrentUpgradeLevel);
			}

			PlayerManager.RemoveCrystal(m_UpgradeCrystalPrices[m_CurrentUpgradeLevel]);
			AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.Upgrade);
			
			DailyQuestManager.NotifyStructureUpgraded(GetStructureType());
			
			return true;
		}
		return false;
	}

	public float GetRangeIncreaseForLevel(int level)
	{
		if (level >= 0 && level <= (int)StructureUpgradeLevel.UpgradeLevelMax - 1)
		{
			// Scales the base increase by (1 + boost); for example, 2 range with a 0.25 boost
			// gives 2.5.
			return m_UpgradeRangeIncrease[level] + (m_UpgradeRangeIncrease[level] * GetUpgradePersistentRangeBoost());
		}
		return 0.0f;
	}

	public virtual float GetEffectivenessIncreaseForLevel(int level)
	{
		if (level >= 0 && level <= (int)StructureUpgradeLevel.UpgradeLevelMax - 1)
		{
			return m_UpgradeDamageIncrease[level] + (m_UpgradeDamageIncrease[level] * GetUpgradePersistentDamageBoost());
		}
		return 0.0f;
	}

	// Damage
	public virtual float GetCurrentEffectiveness()
	{
		if (m_MainWeapon)
		{
			return m_MainWeapon.GetShotDamage();
		}
		return 0.0f;
	}

	/************/

	protected virtual float GetUpgradePersistentRangeBoost()
	{
		return 0.0f;
	}

	protected virtual float GetUpgradePersistentDamageBoost()
	{
		return 0.0f;
	}

	/// <summary>
	/// The turret tracks only while the weapon has power for a shot, and the weapon may fire only
	/// once the turret faces the target.
	/// </summary>
	protected void UpdateRotateToTarget()
	{
		if (m_TurretRotator && m_MainTargeting)
		{
			m_TurretRotator.SetTargetObject(m_MainTargeting.GetCurrentTarget());
			if (m_MainWeapon)
			{
				m_TurretRotator.SetTargetTrackingEnabled(m_MainWeapon.HasEnoughPowerForShot());
				m_MainWeapon.SetParentReadyToFire(m_TurretRotator.IsFacingTarget());
			}
		}
	}

	protected void CollisionEnable()
	{
		// Unity raises trigger events only when a Rigidbody is involved, so a kinematic one is
		// added while placing.
		if (GetComponent<Rigidbody>() == null)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().isKinematic = true;
		}
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().isTrigger = true;
		}
	}

	protected void CollisionDisable()
	{
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().isTrigger = false;
		}
		if (GetComponent<Rigidbody>())
		{
			Destroy(GetComponent<Rigidbody>());
		}
		m_Colliding = 0;
	}

	protected void CreateCantPlaceOverlayObject()
	{
		if (m_CantPlaceBuildObj == null)
		{
			m_CantPlaceBuildObj = FXManager.SpawnCantPlaceObject(transform.position);
			if (m_CantPlaceBuildObj)
			{
				m_CantPlaceBuildObj.transform.SetParent(transform);
				// Fixed scale; the object stays hidden until UpdateCantPlaceOverlayObject finds
				// CanBuild false.
				m_CantPlaceBuildObj.transform.localScale = new Vector3(20, 20, 120);
				m_CantPlaceBuildObj.SetActive(false);
			}
		}
	}

	protected void DestroyCantPlaceOverlayObject()
	{
		if (m_CantPlaceBuildObj)
		{
			Destroy(m_CantPlaceBuildObj);
			m_CantPlaceBuildObj = null;
		}
	}

	protected void UpdateCantPlaceOverlayObject()
	{
		if (m_CantPlaceBuildObj)
		{
			if (CanBuild())
			{
				m_CantPlaceBuildObj.SetActive(false);
			}
			else
			{
				m_CantPlaceBuildObj.SetActive(true);
			}
		}
	}

	private void CreateStructureStatusObject()
	{
		float offset = 1.0f;
		Collider col = GetComponent<Collider>();
		if (col)
		{
			// The status object sits half the collider height plus 0.3 above the centre and 0.5
			// toward -z.
			offset = col.bounds.size.y / 2 + 0.3f;
		}

		GameObject structureStatusObj = FXManager.SpawnStructureStatusObject(transform.position);
		structureStatusObj.transform.SetParent(transform);
		structureStatusObj.transform.position = new Vector3(transform.position.x, transform.position.y + offset, transform.position.z - 0.5f);
		
		// Dividing by this structure's scale keeps the status size at STRUCTURE_STATUS_SIZE; for
		// example, a scale of 2 gives a local scale of half the size.
		structureStatusObj.transform.localScale = new Vector3(GlobalDefines.STRUCTURE_STATUS_SIZE / transform.localScale.x
		, GlobalDefines.STRUCTURE_STATUS_SIZE / transform.localScale.y
		, GlobalDefines.STRUCTURE_STATUS_SIZE / transform.localScale.z);
		
		m_StructureStatusObject = structureStatusObj.GetComponent<StructureStatus>();
	}
}
