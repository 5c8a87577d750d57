/*
 * Spawns a fighter at the mothership's position every FIGHTER_SPAWN_TIME seconds while it is not
 * EMPed and at least one of its targeting components holds a target within the main weapon's
 * maximum firing range.
 */
using UnityEngine;

public class EnemyMothershipController : EnemyController 
{
	protected const float FIGHTER_SPAWN_TIME = 15.0f;

	public GameObject m_FighterPrefab;
	
	
	protected float m_FighterSpawnTimer = 0.0f;
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
		
		if(IsEMPed() == false)
		{
			if(m_FighterSpawnTimer > 0.0f)
			{
				m_FighterSpawnTimer -= Time.deltaTime;
				
				if(m_FighterSpawnTimer <= 0.0f)
				{
					m_FighterSpawnTimer = 0.0f;
				}
			}
			
			// The countdown above is clamped to exactly zero, so this equality check holds once
			// the wait has run out. The timer restarts even when no prefab is assigned.
			if(m_FighterSpawnTimer == 0.0f && HasAnyTarget()) 
			{
				// this can cause a crash for some reason if it's an object pool
				if(m_FighterPrefab != null)
				{
					GameObject fighter = Instantiate(m_FighterPrefab, transform.position, Quaternion.identity);
					if(fighter)
					{
						// Keeps the new fighter from colliding with the ship that spawned it.
						Physics.IgnoreCollision(fighter.GetComponent<Collider>(), GetComponent<Collider>());
					}
				}
				
				m_FighterSpawnTimer = FIGHTER_SPAWN_TIME;
			}
		}
	}
	
	public override EnemyType GetEnemyType()
	{
		return EnemyType.MotherShip;
	}
	
	protected bool HasAnyTarget()
	{
		// True as soon as any one targeting component has an in-range target.
		foreach(Targeting targeting in m_Targetings)
		{
			if(targeting.GetCurrentTarget() != null && targeting.GetCurrentTargetRange() <= m_MainWeapon.GetFiringRangeMax())
			{
				return true;
			}
		}
		
		return false;
	}
}
