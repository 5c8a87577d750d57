using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the game's objects. It caches the common components (health, weapons and targetings
/// with the main ones of group 0, materials) and handles death, EMP stuns, user selection with its
/// range overlay, and the end-of-level warp.
/// </summary>
public class ObjectController : MonoBehaviour, IPostEvents
{
	// Read by Targeting: untargetable objects are never chosen.
	public bool m_IsTargetable = true;

	protected Health m_Health;
	protected Weapon[] m_Weapons;
	protected Weapon m_MainWeapon;
	protected Targeting[] m_Targetings;
	protected Targeting m_MainTargeting;
	protected MaterialManager m_MaterialManager;

	// When above zero, this range is shown by the overlay instead of the main targeting range.
	protected float m_RangeOverride = 0.0f;

	protected bool m_bUserSelected = false;
	protected GameObject m_RangeOverlay = null;
	protected float m_EMPTimer = 0.0f;
	protected List<Behaviour> m_EMPDisabled = null;
	protected bool m_bKilled = false;

	public virtual void Awake()
	{
		m_Health = GetComponent<Health>();
		m_MaterialManager = GetComponent<MaterialManager>();

		// The main weapon and targeting are the first ones of group 0.
		m_Weapons = GetComponents<Weapon>();
		m_MainWeapon = (Weapon)Utils.GetMultiComponentWithGroupID(m_Weapons, 0);
		m_Targetings = GetComponents<Targeting>();
		m_MainTargeting = (Targeting)Utils.GetMultiComponentWithGroupID(m_Targetings, 0);
	}

	protected void OnEnable()
	{
		// Pooled objects come back through SetActive, so a reused object is alive again.
		m_bKilled = false;
	}

	public virtual void Start()
	{
		// Nothing to set up here; subclasses build on Awake's cached components.
	}

	// Called by PostEventManager once every object of the scene has started.
	public virtual void PostStart()
	{
	}

	public virtual void Update()
	{
		if (m_EMPTimer > 0.0f)
		{
			m_EMPTimer -= Time.deltaTime;
			if (m_EMPTimer <= 0.0f)
			{
				m_EMPTimer = 0.0f;
				SetStunned(false);
			}
		}

		// Upgrades change the range while the overlay shows, so it follows every frame.
		if (m_RangeOverlay)
		{
			UpdateRangeOverlay();
		}
	}

	public virtual void OnDestroy()
	{
		DestroyRangeOverlay();
	}

	/// <summary>
	/// Objects with a DeathSequence spiral down through it; any other object explodes and goes
	/// back to its pool, or is destroyed when it has none. Later calls do nothing.
	/// </summary>
	public virtual void Kill()
	{
		if (IsKilled())
		{
			return;
		}
		m_bKilled = true;
		DestroyRangeOverlay();

		DeathSequence deathSequence = GetComponent<DeathSequence>();
		if (deathSequence)
		{
			// The wreck stays in the scene while it spirals, so it must not draw fire.
			m_IsTargetable = false;
			if (!deathSequence.IsDeathSequenceActive())
			{
				deathSequence.StartSequence();
			}
		}
		else
		{
			float size = 1.0f;
			Collider col = GetComponent<Collider>();
			if (col)
			{
				// Half the smaller x/y extent, as DeathSequence sizes its explosions.
				size = Mathf.Min(col.bounds.size.x, col.bounds.size.y) * 0.5f;
			}
			FXManager.SpawnExplosion(transform.position, size);
			ObjectPoolManager.DespawnObject(gameObject);
		}
	}

	// True once Kill has run, or when the object is no longer in the scene.
	protected bool IsKilled()
	{
		return m_bKilled || !gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Stuns the object for empTime seconds: its weapons, targetings and movement stop. A longer
	/// EMP extends the stun, a shorter one leaves it.
	/// </summary>
	public virtual void EMP(float empTime)
	{
		if (empTime <= 0.0f || IsKilled())
		{
			return;
		}

		if (m_EMPTimer <= 0.0f)
		{
			SetStunned(true);
		}
		if (empTime > m_EMPTimer)
		{
			m_EMPTimer = empTime;
		}
	}

	public bool IsEMPed()
	{
		return m_EMPTimer > 0.0f;
	}

	public virtual void UserSelect(bool bSelect)
	{
		m_bUserSelected = bSelect;

		if (bSelect)
		{
			CreateRangeOverlay();
		}
		else
		{
			DestroyRangeOverlay();
		}

		if (m_Health)
		{
			m_Health.ShowHealthBar(bSelect);
		}
	}

	public bool IsUserSelected()
	{
		return m_bUserSelected;
	}

	public float GetRangeOverlayRange()
	{
		if (m_RangeOverride > 0.0f)
		{
			return m_RangeOverride;
		}
		if (m_MainTargeting)
		{
			return m_MainTargeting.m_TargetRangeMax;
		}
		return 0.0f;
	}

	public void CreateRangeOverlay()
	{
		if (m_RangeOverlay == null)
		{
			m_RangeOverlay = new GameObject("RangeOverlay");
			m_RangeOverlay.transform.SetParent(transform, false);
		}
		UpdateRangeOverlay();
	}

	public void DestroyRangeOverlay()
	{
		if (m_RangeOverlay)
		{
			Destroy(m_RangeOverlay);
		}
		m_RangeOverlay = null;
	}

	/// <summary>
	/// Takes the object out of the level when it is won: it stops being a target, and disappears
	/// in a warp. spawnDefaultWarp adds the standard warp effect; subclasses with their own effect
	/// pass false. Returns false if the object already warped or is dead.
	/// </summary>
	public virtual bool ActivateEndOfLevelWarp(bool spawnDefaultWarp = true)
	{
		// A warped object is inactive, so IsKilled also refuses a second warp.
		if (IsKilled())
		{
			return false;
		}
		m_IsTargetable = false;
		DestroyRangeOverlay();

		if (spawnDefaultWarp)
		{
			FXManager.SpawnWarpFX(transform.position);
		}

		// Deactivated rather than destroyed: a destroyed station would count as a lost level.
		gameObject.SetActive(false);
		return true;
	}

	// Distance at which units hover while attacking: inside the weapon's range, or the targeting
	// range for weapons without a limit.
	protected float GetAttackHoverOffset()
	{
		float range = 0.0f;
		if (m_MainWeapon && m_MainWeapon.GetFiringRangeMax() > 0.0f)
		{
			range = m_MainWeapon.GetFiringRangeMax();
		}
		else if (m_MainTargeting)
		{
			range = m_MainTargeting.m_TargetRangeMax;
		}
		return range * 0.8f;
	}

	protected void SetStunned(bool bStunned)
	{
		if (bStunned)
		{
			// Only what is on now is switched off, so the end of the stun leaves components that
			// were off for other reasons alone.
			m_EMPDisabled = new List<Behaviour>();
			List<Behaviour> stunnable = new List<Behaviour>(m_Weapons);
			stunnable.AddRange(m_Targetings);
			stunnable.Add(GetComponent<MovementVelocity>());
			foreach (Behaviour b in stunnable)
			{
				if (b && b.enabled)
				{
					b.enabled = false;
					m_EMPDisabled.Add(b);
				}
			}
		}
		else if (m_EMPDisabled != null)
		{
			foreach (Behaviour b in m_EMPDisabled)
			{
				if (b)
				{
					b.enabled = true;
				}
			}
			m_EMPDisabled = null;
		}
	}

	protected void UpdateRangeOverlay()
	{
		float range = GetRangeOverlayRange();
		bool bShow = range > 0.0f;
		if (m_RangeOverlay.activeSelf != bShow)
		{
			m_RangeOverlay.SetActive(bShow);
		}
		if (bShow)
		{
			// A disc of the range's diameter in world units, whatever the parent's scale.
			Vector3 parentScale = transform.lossyScale;
			float diameter = range * 2.0f;
			m_RangeOverlay.transform.localScale = new Vector3(diameter / parentScale.x, diameter / parentScale.y, 1.0f / parentScale.z);
		}
	}
}
