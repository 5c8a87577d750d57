using UnityEngine;

/// <summary>
/// Unit tethered to a home structure. Active units chase their target while it stays within the
/// home's range (its range overlay; none means anywhere) and otherwise hold at home. Badly damaged
/// units return, recharge docked at home for m_RechargeTime, then go out again. A unit that starts
/// docked and was never out waits in Launching for its home to launch it.
/// </summary>
public class FriendlyUnitController : ObjectController
{
	public enum State
	{
		Active,
		Launching,
		Recharging,
		Returning
	}

	protected const float DOCK_DIST_SQU = 1.0f;

	public float m_RechargeTime = 4.0f;
	public float m_ReturnHealthCoef = 0.3f;

	protected State m_State = State.Active;
	protected GameObject m_TetherObject;
	protected ObjectController m_TetherController;
	protected GameObject m_TetherPoint;
	protected MovementVelocity m_MV;
	protected UIBar m_UIBar;
	protected float m_RechargeTimer;
	protected bool m_bHasBeenActive;

	public override void Awake()
	{
		base.Awake();

		m_MV = GetComponent<MovementVelocity>();
	}

	public override void Start()
	{
		base.Start();

		// Health adds the bar in its Awake.
		m_UIBar = GetComponent<UIBar>();
	}

	public override void Update()
	{
		base.Update();

		if (m_TetherObject == null)
		{
			// The home is gone, and the unit goes with it.
			Kill();
			return;
		}

		GameObject home = m_TetherPoint ? m_TetherPoint : m_TetherObject;
		switch (m_State)
		{
		case State.Active:
			m_bHasBeenActive = true;
			if (m_Health && m_Health.GetCurrentHealth() < m_Health.GetHealthMax() * m_ReturnHealthCoef)
			{
				SetState(State.Returning);
			}
			else if (m_MV)
			{
				GameObject target = m_MainTargeting ? m_MainTargeting.GetCurrentTarget() : null;
				if (target && IsWithinTetherRange(target))
				{
					m_MV.SetTargetObject(target);
					m_MV.SetHoverOffset(GetAttackHoverOffset());
				}
				else
				{
					m_MV.SetTargetObject(home);
					m_MV.SetHoverOffset(0.0f);
				}
			}
			break;

		case State.Returning:
			if (m_MV)
			{
				m_MV.SetTargetObject(home);
				m_MV.SetHoverOffset(0.0f);
			}
			if (Utils.GetXYDistSquared(transform.position, home.transform.position) <= DOCK_DIST_SQU)
			{
				SetState(State.Recharging);
			}
			break;

		case State.Recharging:
			if (m_MV)
			{
				m_MV.SetTargetObject(home);
				m_MV.SetHoverOffset(0.0f);
			}

			// Docked units mend to full over the recharge time.
			if (m_Health && m_Health.GetCurrentHealth() < m_Health.GetHealthMax())
			{
				m_Health.ChangeHealth(m_Health.GetHealthMax() * Time.deltaTime / Mathf.Max(m_RechargeTime, 0.01f));
			}

			m_RechargeTimer += Time.deltaTime;
			if (m_RechargeTimer >= m_RechargeTime && (m_Health == null || m_Health.GetCurrentHealth() >= m_Health.GetHealthMax()))
			{
				SetState(m_bHasBeenActive ? State.Active : State.Launching);
			}
			break;

		case State.Launching:
			// The home runs the launch and sets the unit Active when it is done.
			break;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (m_TetherPoint)
		{
			Destroy(m_TetherPoint);
		}
	}

	public override void Kill()
	{
		if (!IsKilled())
		{
			DailyQuestManager.NotifyFriendlyUnitDestroyed(GetFriendlyUnitType());
		}

		base.Kill();
	}

	public virtual FriendlyUnitType GetFriendlyUnitType()
	{
		return FriendlyUnitType.Unknown;
	}

	public State GetState()
	{
		return m_State;
	}

	protected virtual void SetState(State newState)
	{
		m_State = newState;
		m_RechargeTimer = 0.0f;
	}

	public void TetherToObject(GameObject obj)
	{
		m_TetherObject = obj;
		m_TetherController = obj ? obj.GetComponent<ObjectController>() : null;

		if (m_TetherPoint)
		{
			Destroy(m_TetherPoint);
			m_TetherPoint = null;
		}
	}

	/// <summary>
	/// The unit's home becomes this world offset from the tether object, such as a docking bay.
	/// </summary>
	public void TetherSetOffset(Vector3 offset)
	{
		if (m_TetherObject == null)
		{
			return;
		}

		if (m_TetherPoint == null)
		{
			m_TetherPoint = new GameObject(name + "TetherPoint");
			m_TetherPoint.transform.SetParent(m_TetherObject.transform);
		}
		m_TetherPoint.transform.position = m_TetherObject.transform.position + offset;
	}

	protected bool IsWithinTetherRange(GameObject target)
	{
		float range = m_TetherController ? m_TetherController.GetRangeOverlayRange() : 0.0f;
		return range <= 0.0f || Utils.GetXYDistSquared(m_TetherObject.transform.position, target.transform.position) <= range * range;
	}
}
