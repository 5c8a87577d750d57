using UnityEngine;

/// <summary>
/// Turns the turret part's up axis toward the target in the XY plane at m_RotateSpeed degrees per
/// second while tracking is enabled. The turret faces its target within m_FacingAngle degrees.
/// </summary>
public class TurretRotator : MonoBehaviour
{
	// The part that turns; the object itself when not set.
	public Transform m_TurretObject;
	public float m_RotateSpeed = 180.0f;
	public float m_FacingAngle = 10.0f;

	protected GameObject m_TargetObject;
	protected bool m_bTrackingEnabled = true;

	void Awake()
	{
		if (m_TurretObject == null)
		{
			m_TurretObject = transform;
		}
	}

	void Update()
	{
		if (m_TargetObject && m_bTrackingEnabled)
		{
			Vector3 dir = GetTargetDirection();
			if (dir.sqrMagnitude > 0.0001f)
			{
				Quaternion facing = Quaternion.LookRotation(Vector3.forward, dir);
				float angle = Quaternion.Angle(m_TurretObject.rotation, facing);
				float step = m_RotateSpeed * Time.deltaTime;
				// Turns by at most the step, landing exactly on the target rotation.
				m_TurretObject.rotation = (angle <= step) ? facing : Quaternion.Slerp(m_TurretObject.rotation, facing, step / angle);
			}
		}
	}

	public void SetTargetObject(GameObject target)
	{
		m_TargetObject = target;
	}

	// Without power the turret stops turning; it still reports whether it faces the target.
	public void SetTargetTrackingEnabled(bool bEnabled)
	{
		m_bTrackingEnabled = bEnabled;
	}

	public bool IsFacingTarget()
	{
		if (m_TargetObject == null)
		{
			return false;
		}

		Vector3 dir = GetTargetDirection();
		Vector3 up = m_TurretObject.up;
		up.z = 0.0f;
		return dir.sqrMagnitude <= 0.0001f || Vector3.Angle(up, dir) <= m_FacingAngle;
	}

	protected Vector3 GetTargetDirection()
	{
		Vector3 dir = m_TargetObject.transform.position - m_TurretObject.position;
		dir.z = 0.0f;
		return dir;
	}
}
