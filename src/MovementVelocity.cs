using UnityEngine;

/// <summary>
/// Steers the object toward its target object in the XY plane, accelerating up to m_MaxSpeed and
/// braking so it stops at the hover offset (a stand-off distance from the target). Without a target
/// it brakes to a halt. Height (z) is left to the owner. It drives the Rigidbody's velocity, or
/// moves the transform when there is no dynamic Rigidbody. The up axis turns toward the direction
/// of travel.
/// </summary>
public class MovementVelocity : MonoBehaviour
{
	public float m_MaxSpeed = 5.0f;
	public float m_Acceleration = 5.0f;
	public float m_TurnSpeed = 180.0f;

	protected GameObject m_TargetObject;
	protected float m_HoverOffset;
	protected Rigidbody m_RB;
	protected Vector3 m_Velocity;

	void Awake()
	{
		m_RB = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		bool bUseRB = m_RB && !m_RB.isKinematic;
		Vector3 velocity = bUseRB ? m_RB.velocity : m_Velocity;
		velocity.z = 0.0f;

		Vector3 desired = Vector3.zero;
		if (m_TargetObject)
		{
			Vector3 toTarget = m_TargetObject.transform.position - transform.position;
			toTarget.z = 0.0f;
			float dist = toTarget.magnitude - m_HoverOffset;
			if (dist > 0.0f)
			{
				// The fastest speed that can still brake to a stop over the remaining distance.
				float speed = Mathf.Min(m_MaxSpeed, Mathf.Sqrt(2.0f * m_Acceleration * dist));
				desired = toTarget.normalized * speed;
			}
		}

		velocity = Vector3.MoveTowards(velocity, desired, m_Acceleration * dt);

		if (bUseRB)
		{
			m_RB.velocity = velocity;
		}
		else
		{
			m_Velocity = velocity;
			transform.position += velocity * dt;
		}

		// Below half a unit per second the heading is left alone, so arriving does not spin it.
		if (velocity.sqrMagnitude > 0.25f)
		{
			Quaternion facing = Quaternion.LookRotation(Vector3.forward, velocity);
			float angle = Quaternion.Angle(transform.rotation, facing);
			float step = m_TurnSpeed * dt;
			transform.rotation = (angle <= step) ? facing : Quaternion.Slerp(transform.rotation, facing, step / angle);
		}
	}

	public void SetTargetObject(GameObject target)
	{
		m_TargetObject = target;
	}

	public void SetHoverOffset(float offset)
	{
		m_HoverOffset = offset;
	}
}
