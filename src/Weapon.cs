using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires bursts described by m_ShotPattern at the target of the Targeting component with the same
/// group ID. Each burst costs one reload and one power payment, no matter how many pattern entries
/// it has.
/// </summary>
public class Weapon : MultiComponent
{
	public GameObject m_WeaponPrefab;

    public float m_ReloadTime = 1.0f;
    
    public float m_ShotDamage   = 1.0f;
    public float m_ShotDamageRange;
    public float m_ShotLifetime = -1f;

    public float m_FiringRangeMax = 0.0f;

	public float m_PowerRequiredPerShot = 0.0f;

	public string m_TagOverride;

	protected float m_ReloadTimer = 0.0f;

	protected bool m_bParentReadyToFire = true;	// if the parent is unhackable temporarily, this will prevent firing

	protected bool m_bFiring = false;
    public GameObject m_ParentOverride;
	public FiringPattern[] m_ShotPattern;

	protected float m_FirePatternTimer = 0.0f;

	protected Targeting m_Targeting;

	protected PowerBattery m_PowerBattery;

	protected Animation m_Anim;

	protected GameObject m_CurrentTarget;

	[System.Serializable]
	public class FiringPattern
	{
		public float delay;
		public Vector3 localSpawnOffset;
		public Vector3 localVelocity;
		public Vector3 localVelocityRandom;
	}

	void Awake()
	{
        // Several Targeting components can sit on one object, so the one with this weapon's group
        // ID is chosen.
        m_Targeting = (Targeting)Utils.GetMultiComponentWithGroupID(GetComponents<Targeting>(), m_GroupID);
        m_PowerBattery = GetComponent<PowerBattery>();
		m_Anim = GetComponentInChildren<Animation>();

		// The default entry has zero delay, offset and velocity. That gives one shot from the
		// weapon's origin at the start of the burst.
		if(m_ShotPattern.Length == 0)
		{
			// if nothing was assigned, make a sensible default
			m_ShotPattern = new FiringPattern[1];
			m_ShotPattern[0] = new FiringPattern();
		}
	}

	void Start() 
	{

	}
	
	void Update() 
	{
		// process cooldown time
		if(m_ReloadTimer > 0.0f)
		{
			m_ReloadTimer -= Time.deltaTime;
			if(m_ReloadTimer <= 0.0f)
			{
				// Snapping to exactly zero lets the equality test below start the next burst.
				m_ReloadTimer = 0.0f;
			}
		}

		// All of these conditions must be true to begin firing
		if( m_ReloadTimer == 0.0f && 
			m_bParentReadyToFire &&
            m_bFiring == false && 
            m_Targeting != null) 
		{
            // look for a target
			GameObject target = m_Targeting.GetCurrentTarget();

			float targetRange = m_Targeting.GetCurrentTargetRange();

			if(target != null)
			{
                // if the target is too far away, don't start
                if (m_FiringRangeMax == 0.0f || targetRange <= m_FiringRangeMax) 
				{
					// target is valid and within range
					m_CurrentTarget = target;

					BeginFiring();
				}
			}
		}

		UpdateFiring();
	}
    public float GetShotDamage() {
        return m_ShotDamage;
    }
    public void SetShotDamage(float val) {
        m_ShotDamage = val;
    }

    public float GetFiringRangeMax() {
        return m_FiringRangeMax;
    }
    public void SetFiringRangeMax(float val) {
        m_FiringRangeMax = val;
    }

    // Guards against firing when the parent is temporarily unhackable (ie Iceberg)
	public void SetParentReadyToFire(bool bReady)
	{
		m_bParentReadyToFire = bReady;
	}

	public bool HasEnoughPowerForShot()
	{
		if(m_PowerBattery)
		{
			return (m_PowerBattery.GetPower() >= m_PowerRequiredPerShot);
		}

		// With no battery, only weapons that need no power per shot can fire.
		if(m_PowerRequiredPerShot == 0.0f)
		{
			// treat as if it has power
			return true;
		}

		// power is required
		return false;
	}

	/// <summary>
	/// Power and target are checked once per burst. If either fails, nothing starts, and because
	/// the reload is still zero the weapon retries next frame.
	/// </summary>
	protected void BeginFiring()
	{
		if(HasEnoughPowerForShot() && m_CurrentTarget != null)
		{
			m_bFiring = true;
			m_FirePatternTimer = 0.0f;

			// start reload
			m_ReloadTimer = m_ReloadTime;

			RemoveShotPower();
		}
	}

	protected void UpdateFiring()
	{
		if(m_bFiring)
		{
			float lastFireTimer = m_FirePatternTimer;
			m_FirePatternTimer += Time.deltaTime;

			float longestDelay = 0.0f;
            
            // Update all Firing Patterns
			foreach(FiringPattern pattern in m_ShotPattern)
			{
				if(pattern.delay > longestDelay)
				{
					longestDelay = pattern.delay;
				}

				// time has passed the pattern should spawn
				if(pattern.delay >= lastFireTimer && pattern.delay < m_FirePatternTimer)
				{
					FireShot(pattern);
				}
			}

			// exceeded the delay of the last shot so complete firing
			if(m_FirePatternTimer > longestDelay)
			{
				m_bFiring = false;
			}
		}
	}

	protected void FireShot(FiringPattern pattern)
	{
        if (m_CurrentTarget != null) {
            // Find where this burst starts
            Vector3 spawnPos = transform.TransformPoint(pattern.localSpawnOffset);

            // spawn a bullet
            GameObject shot = null;
            // Prefabs with a ProjectileController are taken from the object pool, and anything
            // else is instantiated.
            if (m_WeaponPrefab.GetComponent<ProjectileController>() != null) {
                shot = ObjectPoolManager.SpawnObject(m_WeaponPrefab, spawnPos, Quaternion.identity);
            } else {
                shot = Instantiate(m_WeaponPrefab, spawnPos, Quaternion.identity);
            }

            if (shot) {
                string newTag = null;
                // An untagged weapon uses m_TagOverride, while an "Enemy" weapon always gives
                // "EnemyProjectile", whatever the override. A layer with the same name as the tag
                // is expected.
                if (transform.tag.Equals("Untagged")) {
                    // try to set a good default
                    if (string.IsNullOrEmpty(m_TagOverride)) {
                        Debug.LogError("Weapon on " + transform.name + " is untagged. Please set a sensible tag override");
                    } else {
                        newTag = m_TagOverride;
                    }
                }

                if (transform.tag == "Enemy") {
                    newTag = "EnemyProjectile";
                }

                if (!string.IsNullOrEmpty(newTag)) {
                    // make sure the bullet is targeted by the same things that we can target
                    shot.transform.tag = newTag;
                    shot.layer = LayerMask.NameToLayer(newTag);
                }

                // if it has a weaponController, use that
                WeaponController weaponController = shot.GetComponent<WeaponController>();
                if (weaponController != null) {

                    if (m_ParentOverride != null) {
                        // use the specified gameobject
                        weaponController.SetParent(m_ParentOverride, pattern.localSpawnOffset);

                    } else {
                        // use the parent as a thing to ignore collisions with
                        weaponController.SetParent(gameObject, pattern.localSpawnOffset);
                    }

                    weaponController.SetTarget(m_CurrentTarget);

					// Total damage is split evenly by entry count. For example, 3 damage over
					// three entries gives 1 per shot.
					weaponController.SetDamage(m_ShotDamage / m_ShotPattern.Length);	// total damage is divided among shots.

                    weaponController.SetDamageRange(m_ShotDamageRange);

                    //layers that should take damage.
                    weaponController.SetDamageRangeLayers(GetDamageLayersFromTags(m_Targeting.m_TargetTags));

                    //allow bullet to control when a weapon stops.
                    weaponController.SetLifetime(m_ShotLifetime);
                    // The target stick is applied only for positive lifetimes, so the default of
                    // -1 skips it.
                    if (m_ShotLifetime > 0 && m_Targeting != null) {
                        m_Targeting.ApplyTemporaryTargetStick(m_ShotLifetime);
                    }
                }

                // if it has a projectileController, configure that
                ProjectileController projectileController = shot.GetComponent<ProjectileController>();
                if (projectileController != null) {
                    // find the shot velocity
                    Vector3 localShotVelocity = pattern.localVelocity;
                    // Each axis is jittered uniformly within plus or minus its random value. A
                    // zero axis skips the Random call.
                    if (pattern.localVelocityRandom.x != 0) {
                        localShotVelocity.x += Random.Range(-pattern.localVelocityRandom.x, pattern.localVelocityRandom.x);
                    }

                    if (pattern.localVelocityRandom.y != 0) {
                        localShotVelocity.y += Random.Range(-pattern.localVelocityRandom.y, pattern.localVelocityRandom.y);
                    }

                    if (pattern.localVelocityRandom.z != 0) {
                        localShotVelocity.z += Random.Range(-pattern.localVelocityRandom.z, pattern.localVelocityRandom.z);
                    }

                    // the shot velocity is local to the launcher
                    Vector3 shotVelocity = transform.TransformDirection(localShotVelocity);

                    // pass the velocity along
                    projectileController.SetVelocity(shotVelocity);

                    projectileController.InitReady();
                }
            }

            if (m_Anim) {
                m_Anim.Play();
            }
        }
	}

	protected void RemoveShotPower()
	{
		if(m_PowerBattery)
		{
			m_PowerBattery.RemovePower(m_PowerRequiredPerShot);
		}
	}

    /// <summary>
    /// Targeting "Enemy" also damages the SmallEnemy layer. For example, ["Enemy","X"] becomes
    /// ["SmallEnemy","Enemy","X"].
    /// </summary>
    private string[] GetDamageLayersFromTags(string[] tags) {
        List<string> validLayers = new List<string>();

        foreach (string tag in tags) {
            if (tag.Equals("Enemy")) {
                validLayers.Add("SmallEnemy");
            }

            validLayers.Add(tag);
        }

        return validLayers.ToArray();
    }
}
