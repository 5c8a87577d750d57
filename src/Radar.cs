using UnityEngine;

/// <summary>
/// Pings every CMP_RADAR_PING_TIME seconds, paying CMP_RADAR_PING_POWER from the structure's
/// battery, and reveals every cloaked enemy within m_DetectRangeMax for the cloak's reveal time.
/// Without enough power it does nothing.
/// </summary>
public class Radar : MonoBehaviour
{
	public float m_DetectRangeMax = 20.0f;

	protected PowerBattery m_PowerBattery;
	protected float m_PingTimer = 0.0f;

	void Awake()
	{
		m_PowerBattery = GetComponent<PowerBattery>();
	}

	void Update()
	{
		m_PingTimer -= Time.deltaTime;
		if (m_PingTimer <= 0.0f)
		{
			m_PingTimer = GlobalDefines.CMP_RADAR_PING_TIME;
			if (HasPower())
			{
				if (m_PowerBattery)
				{
					m_PowerBattery.RemovePower(GlobalDefines.CMP_RADAR_PING_POWER);
				}
				Ping();
			}
		}
	}

	// A radar without a battery needs no power.
	public bool HasPower()
	{
		return m_PowerBattery == null || m_PowerBattery.GetPower() >= GlobalDefines.CMP_RADAR_PING_POWER;
	}

	protected void Ping()
	{
		float rangeSqu = m_DetectRangeMax * m_DetectRangeMax;
		foreach (GameObject enemy in ObjectCacheManager.GetObjectsWithTag("Enemy"))
		{
			if (enemy && Utils.GetXYDistSquared(transform.position, enemy.transform.position) <= rangeSqu)
			{
				Cloaking cloaking = enemy.GetComponent<Cloaking>();
				if (cloaking)
				{
					// Mark ships that were hidden until this ping.
					if (cloaking.IsCloaked())
					{
						FXManager.SpawnRadarPing(enemy.transform, GlobalDefines.CMP_RADAR_PING_TIME);
					}
					cloaking.Reveal();
				}
			}
		}
	}
}
