using UnityEngine;

/// <summary>
/// Chooses the nearest object tagged with one of m_TargetTags within m_TargetRangeMax (distance in
/// the XY plane). The choice is remade every CMP_TARGETING_TIME seconds unless a temporary stick
/// holds the current target. Untargetable, cloaked and dying objects are never chosen, and a
/// healing weapon's targeting takes only structures that can be healed.
/// </summary>
public class Targeting : MultiComponent
{
	public string[] m_TargetTags = new string[0];
	public float m_TargetRangeMax = 10.0f;

	protected GameObject m_CurrentTarget = null;
	protected float m_RetargetTimer = 0.0f;
	protected float m_StickTimer = 0.0f;
	protected Weapon m_Weapon;

	protected void Awake()
	{
		m_Weapon = (Weapon)Utils.GetMultiComponentWithGroupID(GetComponents<Weapon>(), m_GroupID);
	}

	protected void OnDisable()
	{
		// A switched-off targeting has no target, so weapons and movers that ask it stop.
		m_CurrentTarget = null;
		m_StickTimer = 0.0f;
		m_RetargetTimer = 0.0f;
	}

	protected void Update()
	{
		if (m_StickTimer > 0.0f)
		{
			m_StickTimer -= Time.deltaTime;
		}

		// A lost target (destroyed, gone or out of range) is replaced at once rather than at the next
		// interval.
		if (!ReferenceEquals(m_CurrentTarget, null) && (m_CurrentTarget == null || !IsValidTarget(m_CurrentTarget, m_TargetRangeMax)))
		{
			m_CurrentTarget = null;
			m_RetargetTimer = 0.0f;
		}

		m_RetargetTimer -= Time.deltaTime;
		if (m_RetargetTimer <= 0.0f)
		{
			m_RetargetTimer = GlobalDefines.CMP_TARGETING_TIME;
			if (m_StickTimer <= 0.0f || m_CurrentTarget == null)
			{
				m_CurrentTarget = FindTarget(m_TargetRangeMax);
			}
		}
	}

	public GameObject GetCurrentTarget()
	{
		// Callers may run before this Update in a frame, so the target is checked again here.
		if (!ReferenceEquals(m_CurrentTarget, null) && (m_CurrentTarget == null || !IsValidTarget(m_CurrentTarget, m_TargetRangeMax)))
		{
			m_CurrentTarget = null;
			m_RetargetTimer = 0.0f;
		}
		return m_CurrentTarget;
	}

	// XY distance to the current target; infinite without one.
	public float GetCurrentTargetRange()
	{
		GameObject target = GetCurrentTarget();
		if (target == null)
		{
			return Mathf.Infinity;
		}
		return Mathf.Sqrt(Utils.GetXYDistSquared(transform.position, target.transform.position));
	}

	// Keeps the current target for at least this long, e.g. while a beam fired at it lasts.
	public void ApplyTemporaryTargetStick(float time)
	{
		if (time > m_StickTimer)
		{
			m_StickTimer = time;
		}
	}

	/// <summary>
	/// The nearest valid object within rangeMax. Objects whose tracked incoming damage already
	/// covers their health are taken only when nothing else is left, so fire spreads over targets.
	/// </summary>
	public GameObject FindTarget(float rangeMax)
	{
		GameObject best = null;
		GameObject bestDoomed = null;
		float bestDistSqu = 0.0f;
		float bestDoomedDistSqu = 0.0f;

		if (m_TargetTags == null)
		{
			return null;
		}

		foreach (string tag in m_TargetTags)
		{
			foreach (GameObject obj in ObjectCacheManager.GetObjectsWithTag(tag))
			{
				if (obj == null || !IsValidTarget(obj, rangeMax))
				{
					continue;
				}

				float distSqu = Utils.GetXYDistSquared(transform.position, obj.transform.position);
				Health health = obj.GetComponent<Health>();
				if (health && !health.HasHealthGreaterThanIncomingDamage())
				{
					if (bestDoomed == null || distSqu < bestDoomedDistSqu)
					{
						bestDoomed = obj;
						bestDoomedDistSqu = distSqu;
					}
				}
				else if (best == null || distSqu < bestDistSqu)
				{
					best = obj;
					bestDistSqu = distSqu;
				}
			}
		}

		return best != null ? best : bestDoomed;
	}

	protected bool IsValidTarget(GameObject obj, float rangeMax)
	{
		if (obj == gameObject || !obj.activeInHierarchy || !HasTargetTag(obj))
		{
			return false;
		}

		ObjectController controller = obj.GetComponent<ObjectController>();
		if (controller && !controller.m_IsTargetable)
		{
			return false;
		}

		// Cloaked ships can only be shot once a radar or an EMP reveals them.
		Cloaking cloaking = obj.GetComponent<Cloaking>();
		if (cloaking && cloaking.IsCloaked())
		{
			return false;
		}

		DeathSequence deathSequence = obj.GetComponent<DeathSequence>();
		if (deathSequence && deathSequence.IsDeathSequenceActive())
		{
			return false;
		}

		// A weapon of this group that heals (negative damage) only takes structures that can be healed.
		if (m_Weapon && m_Weapon.GetShotDamage() < 0.0f)
		{
			StructureController structure = obj.GetComponent<StructureController>();
			if (structure == null || !structure.CanHeal())
			{
				return false;
			}
		}

		return Utils.GetXYDistSquared(transform.position, obj.transform.position) <= rangeMax * rangeMax;
	}

	protected bool HasTargetTag(GameObject obj)
	{
		if (m_TargetTags != null)
		{
			foreach (string tag in m_TargetTags)
			{
				if (obj.tag == tag)
				{
					return true;
				}
			}
		}
		return false;
	}
}
