using UnityEngine;

/// <summary>
/// Enemy ship. It flies at ENEMY_FLY_HEIGHT toward the target of its main targeting, or toward the
/// nearest object it could target when none is in range, and hovers inside its weapon range. Its
/// health is scaled by the selected difficulty, and its death is counted for the player and the
/// daily quests.
/// </summary>
public class EnemyController : ObjectController
{
	// Set on the prefab. EnemyManager reads it from the prefab itself, before any Awake.
	public EnemyType m_EnemyType = EnemyType.NONE;

	protected Cloaking m_Cloaking;
	protected MovementVelocity m_MV;
	protected GameObject m_SeekTarget;
	protected float m_SeekTimer;

	public override void Awake()
	{
		base.Awake();

		m_Cloaking = GetComponent<Cloaking>();
		m_MV = GetComponent<MovementVelocity>();
	}

	public override void Start()
	{
		base.Start();

		if (m_Health)
		{
			// Multiplies whatever EnemyManager already set, such as the late-wave bonus.
			int difficulty = Mathf.Clamp((int)PersistentDataManager.GetData().SelectedDifficultyGet(), 0, GlobalDefines.DIFFICULTY_ENEMY_HEALTH_MULTI.Length - 1);
			m_Health.SetHealthMax(m_Health.GetHealthMax() * GlobalDefines.DIFFICULTY_ENEMY_HEALTH_MULTI[difficulty]);
			m_Health.SetHealthBarStyle(UIBar.Type.Normal, true);
		}
	}

	public override void Update()
	{
		base.Update();

		// Explosions may push the ship off its plane; it always flies at the enemy height.
		Vector3 pos = transform.position;
		if (pos.z != GlobalDefines.ENEMY_FLY_HEIGHT)
		{
			pos.z = GlobalDefines.ENEMY_FLY_HEIGHT;
			transform.position = pos;
		}

		if (m_MV && !IsEMPed())
		{
			UpdateMovement();
		}
	}

	public override void Kill()
	{
		if (!IsKilled())
		{
			PlayerManager.EnemyKilled(GetEnemyType());
			DailyQuestManager.NotifyEnemyKilled(GetEnemyType());
		}

		base.Kill();
	}

	public override void EMP(float empTime)
	{
		if (!IsEMPed() && !IsKilled() && empTime > 0.0f)
		{
			DailyQuestManager.NotifyEnemyEMPStunned();
		}

		base.EMP(empTime);

		// The EMP also knocks out the cloaking device for as long as the stun.
		if (m_Cloaking && !IsKilled())
		{
			m_Cloaking.RevealForTime(m_EMPTimer);
		}
	}

	public virtual EnemyType GetEnemyType()
	{
		return m_EnemyType;
	}

	protected void UpdateMovement()
	{
		GameObject target = m_MainTargeting ? m_MainTargeting.GetCurrentTarget() : null;

		if (target == null && m_MainTargeting)
		{
			// Nothing in range: head for the nearest thing it could attack, searched again every
			// targeting interval.
			m_SeekTimer -= Time.deltaTime;
			if (m_SeekTimer <= 0.0f)
			{
				m_SeekTimer = GlobalDefines.CMP_TARGETING_TIME;
				m_SeekTarget = m_MainTargeting.FindTarget(Mathf.Infinity);
			}
			target = m_SeekTarget;
		}

		m_MV.SetTargetObject(target);
		m_MV.SetHoverOffset(GetAttackHoverOffset());
	}
}
