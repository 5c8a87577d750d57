/*
 * Keeps its object cloaked unless a reveal timer is running. Reveal calls set the timer, and
 * Update counts it down. While the timer is zero, a cloak effect is spawned and parented to the
 * object. The effect is destroyed while the object is revealed.
 */
using UnityEngine;

public class Cloaking : MonoBehaviour 
{
	protected float m_RevealTimer;
	protected GameObject m_CloakFX;

	
	private void Start () 
	{
	}
	
	private void Update () 
	{
		if (m_RevealTimer > 0)
		{
			m_RevealTimer -= Time.deltaTime;
			if (m_RevealTimer <= 0)
			{
				// Clamped to exactly zero because IsCloaked tests for equality with zero, so an
				// overshoot below zero would never read as cloaked again.
				m_RevealTimer = 0;
				AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.CloakActivate);
			}
		}

		if (IsCloaked())
		{
			if (m_CloakFX == null)
			{
				m_CloakFX = FXManager.SpawnCloakFX(transform.position, transform.localScale.x);
				if (m_CloakFX)
				{
					m_CloakFX.transform.SetParent(transform);
				}
			}
		}
		else
		{
			if (m_CloakFX) Destroy(m_CloakFX);
		}
	}


	public bool IsCloaked()
	{
		return (m_RevealTimer == 0);
	}

	public void Reveal()
	{
		if (IsCloaked())
		{
			AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.CloakDeActivate);
		}

		// This only lengthens a shorter reveal. RevealForTime overwrites the timer outright.
		if (m_RevealTimer < GlobalDefines.CMP_CLOAKING_REVEAL_TIME)
			m_RevealTimer = GlobalDefines.CMP_CLOAKING_REVEAL_TIME;
	}

	public void RevealForTime(float time)
	{
		if (IsCloaked())
		{
			AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.CloakDeActivate);
		}

		m_RevealTimer = time;
	}
}
