using UnityEngine;

/// <summary>
/// Friendly outpost. Besides its own defences it has an EMP that the player fires from its panel;
/// the EMP then needs STRUCTURE_OUTPOST_EMP_COOLDOWN_TIME seconds to charge again.
/// </summary>
public class FriendlyOutpostController : ObjectController
{
	protected float m_EMPCooldownTimer = 0.0f;

	public override void Update()
	{
		base.Update();

		if (m_EMPCooldownTimer > 0.0f)
		{
			m_EMPCooldownTimer -= Time.deltaTime;
			if (m_EMPCooldownTimer < 0.0f)
			{
				m_EMPCooldownTimer = 0.0f;
			}
		}
	}

	public void FireEMP()
	{
		if (GetEMPCooldownCoef() >= 1.0f)
		{
			// The same expanding EMP as the station's: it stuns the enemies it reaches.
			FXManager.SpawnEMP(transform.position);
			m_EMPCooldownTimer = GlobalDefines.STRUCTURE_OUTPOST_EMP_COOLDOWN_TIME;
		}
	}

	// 0 just after firing, 1 once the EMP is ready.
	public float GetEMPCooldownCoef()
	{
		return 1.0f - (m_EMPCooldownTimer / GlobalDefines.STRUCTURE_OUTPOST_EMP_COOLDOWN_TIME);
	}
}
