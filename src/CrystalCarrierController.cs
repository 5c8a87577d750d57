using UnityEngine;

/// <summary>
/// Ferries crystals from miners to its refinery: Idle, then GoingToCollect, Filling,
/// ReturningToRefinery and back to Idle. Lost is used when the miner disappears. Crystals are
/// credited only on re-entering Idle.
/// </summary>
public class CrystalCarrierController : ObjectController
{
	enum CarrierState {Idle, GoingToCollect, Filling, Lost, ReturningToRefinery};
	const float RefineryHoverOffset = 5.0f;
	const float MinerHoverOffset = 0.0f;
	const float HeightChangeSpeed = 0.8f;
	/// <summary>
	/// This is a squared XY distance, so 8 is about 2.83 units, inside which the carrier drops to
	/// 1.5.
	/// </summary>
	const float HeightChangeDistanceSqu = 8.0f;
	const float FillTime = 4.0f;
	
	public float m_CarrierCapacity;
	public GameObject m_CrystalFullObject;
	public GameObject m_CrystalsFill;
	public ParticleSystem m_CrystalRelease;
	
	private MovementVelocity m_MV;
	private Refinery m_Refinery;
	private Miner m_Miner;
	private float m_CarriedCrystal;
	private Animation m_CrystalsFillAnim;
	private float m_FillTimer;
	private float m_TargetHeight;

	private CarrierState m_CarrierState;

	public override void Awake()
	{
		base.Awake();
		
		if(m_CrystalFullObject)
		{
			m_CrystalFullObject.SetActive(false);
		}
		
		if(m_CrystalsFill)
		{
			m_CrystalsFill.SetActive(true);
		}
		
		if(m_CrystalRelease)
		{
			m_CrystalRelease.Stop();
		}
		
		m_CrystalsFillAnim = m_CrystalsFill.GetComponent<Animation>();
		if(m_CrystalsFillAnim)
		{
			m_CrystalsFillAnim.Stop();
		}

		m_MV = GetComponent<MovementVelocity>();
	}
	
	public override void Start()
	{
		base.Start();
		
		SetCarrierState(CarrierState.Idle);
	}
	
	public override void Update() 
	{
		base.Update();

		// kill self if refinery was destroyed
		if(m_Refinery == null)
		{
			Kill();
			return;
		}

		UpdateStates();	
	}
	
	public override void Kill()
	{
		// m_Miner is cleared when returning, so the full capacity is handed back only if the
		// carrier dies between choosing a miner and leaving it.
		if(m_Miner)
		{
			// give the crystals back to the miner so it doesn't lag forever.
			m_Miner.CarrierCancelled(m_CarrierCapacity);
		}
		
		base.Kill();
	}
	
	// move it independently of velocity and let the movement velocity manage direction
	public void FixedUpdate() 
	{
		//  need to handle height separately
		Vector3 pos = transform.position;
		
		// Height moves at a fixed 0.8 units per second, apart from MovementVelocity, and is
		// clamped so it never overshoots the target.
		if(pos.z != m_TargetHeight)
		{
			float heightSpeed = pos.z < m_TargetHeight ? HeightChangeSpeed : -HeightChangeSpeed;
			
			pos.z += Time.fixedDeltaTime * heightSpeed;
			
			if(heightSpeed > 0.0f && pos.z > m_TargetHeight)
			{
				pos.z = m_TargetHeight;
			}
			
			if(heightSpeed < 0.0f && pos.z < m_TargetHeight)
			{
				pos.z = m_TargetHeight;
			}
			
			transform.position = pos;
		}
	}

	public void SetOwnerRefinery(Refinery refinery)
	{
		m_Refinery = refinery;

		m_MV.SetTargetObject(m_Refinery.gameObject);
	}
	
	void UpdateStates()
	{
		// will get overriden if in a specific state
		m_TargetHeight = GlobalDefines.STRUCTURE_REFINERY_CARRIER_HEIGHT;
		
		switch(m_CarrierState)
		{
		case CarrierState.Idle:
			// find a miner
			Miner miner = FindMiner();
			
			// miner will be null if one was not found
			if(miner != null)
			{
				m_Miner = miner;
				SetCarrierState(CarrierState.GoingToCollect);
			}
			break;
			
		case CarrierState.GoingToCollect:
			
			// miner might be destroyed while on route
			if(m_Miner == null)
			{
				SetCarrierState(CarrierState.Lost);
			}
			else
			{
				// get to a good height
				float distSqu = Utils.GetXYDistSquared(transform.position, m_Miner.transform.position);
				if( distSqu < HeightChangeDistanceSqu)
				{
					m_TargetHeight = GlobalDefines.STRUCTURE_REFINERY_CARRIER_PICKUP_HEIGHT;
				}
				
				// A squared distance of 0.6 means about 0.77 units in XY.
				if( distSqu < 0.6f)
				{
					// try to get some crystal from the miner
					m_CarriedCrystal = m_Miner.RemoveStoredCrystal(m_CarrierCapacity);
					
					// show some crystals in the carrier	
					SetCarrierState(CarrierState.Filling);
				}
			}
			
			break;
			
		case CarrierState.Filling:
			m_TargetHeight = GlobalDefines.STRUCTURE_REFINERY_CARRIER_PICKUP_HEIGHT;
			
			m_FillTimer += Time.deltaTime;
			if(m_FillTimer >= FillTime)
			{
				// the carrier is full, return to the refinery
				SetCarrierState(CarrierState.ReturningToRefinery);
			}
			break;
			
			
		case CarrierState.Lost:
			// return to refinery if got some crystals from somewhere, or find a new miner
			if(m_CarriedCrystal > 0.0f)
			{
				// found crystal, return to the refinery
				SetCarrierState(CarrierState.ReturningToRefinery);
			}
			else
			{
				// look for a miner that has crystals waiting.
				Miner nextMiner = FindMiner();
				
				// miner will be null if one was not found
				if(nextMiner != null)
				{
					m_Miner = nextMiner;
					SetCarrierState(CarrierState.GoingToCollect);
				}
				else
				{
					// couldn't find anything to do, return to refinery
					SetCarrierState(CarrierState.ReturningToRefinery);
				}
			}
			
			break;
			
		case CarrierState.ReturningToRefinery:

			if(Utils.GetXYDistSquared(transform.position, m_Refinery.transform.position) < 0.6f)
			{
				// back at the refinery
				SetCarrierState(CarrierState.Idle);
			}
			break;
		}
	}
	
	private void SetCarrierState(CarrierState newCarrierState)
	{
		// Entry actions run only on a real change, so requesting the current state does nothing.
		if(newCarrierState != m_CarrierState)
		{
			switch(newCarrierState)
			{
			case CarrierState.Idle:
				
				m_MV.SetTargetObject(m_Refinery.gameObject);
				m_MV.SetHoverOffset(RefineryHoverOffset);
				
				// On the first Idle, from Start, nothing is carried, so nothing is credited.
				if(m_CarriedCrystal > 0.0f)
				{
					// drop off the crystal
					PlayerManager.CrystalMined(m_CarriedCrystal);
					
					m_CarriedCrystal = 0.0f;
					
					// show the empty carrier
					if(m_CrystalFullObject)
					{
						m_CrystalFullObject.SetActive(false);
					}
					
					// play a little particle animation
					PlayParticleFX();
					
					// play a sound for good measure
					AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.Crystal_Dropoff);
				}
				break;
				
			case CarrierState.GoingToCollect:
				m_Miner.CarrierOnRoute(m_CarrierCapacity);

				// let the miner know
				if(m_Miner.IsAwaitingManualCarrierResponse())
				{
					m_Miner.CarrierRespondedToManualCall();
				}
				
				m_MV.SetTargetObject(m_Miner.gameObject);
				m_MV.SetHoverOffset(MinerHoverOffset);
				break;
				
			case CarrierState.Filling:
				
				// show a carrier full of crystals
				if(m_CrystalFullObject)
				{
					m_CrystalFullObject.SetActive(true);
				}
				
				// run a little animation for the fill
				if(m_CrystalsFill &&  m_CrystalsFillAnim)
				{
					m_CrystalsFill.SetActive(true);
					m_CrystalsFillAnim.Play();
				}
				
				// reset for next pass
				m_MV.SetTargetObject(null);
				
				m_FillTimer = 0.0f;
				break;
				
			case CarrierState.ReturningToRefinery:
				m_Miner = null;
				m_MV.SetTargetObject(m_Refinery.gameObject);
				m_MV.SetHoverOffset(0.0f);
				
				break;
			}
			
			m_CarrierState = newCarrierState;
		}
	}
	
	private Miner FindMiner()
	{
		Miner[] miners = ObjectCacheManager.GetMiners();
		
		// A value of 0 marks that no miner has been found yet.
		float closestDistSqu = 0;
		Miner closestMiner = null;
		
		for(int i=0; i < miners.Length; i++)
		{
			if(miners[i] != null)
			{	
				if(miners[i].GetClosestRefinery() == m_Refinery)
				{
					// do we need this miner?
					if(miners[i].IsAwaitingManualCarrierResponse())
					{
						// the miner filled up during transit, it needs the help now
						return miners[i];
					}
					
					// A miner qualifies with a full load available or with its last stored
					// crystal.
					if(miners[i].IsLastStoredCrystalAvailable() || miners[i].GetAvailableStoredCrystal() >= m_CarrierCapacity)
					{
						// keep the closest one
						float distSqu = Utils.GetXYDistSquared(transform.position, miners[i].transform.position);
						if(closestDistSqu == 0 || distSqu < closestDistSqu)
						{
							closestDistSqu = distSqu;
							closestMiner = miners[i];
						}
					}
				}
			}
		}
		
		return closestMiner;
	}
	
	private void PlayParticleFX()
	{
		if(m_CrystalRelease)
		{
			ParticleSystem.EmissionModule emission = m_CrystalRelease.emission;
			// The system is rewound to time 0 with a restart, so every drop-off plays the burst
			// from the start.
			m_CrystalRelease.Simulate(0, true, true);
			emission.enabled = true;
			m_CrystalRelease.Play();
		}
	}
}
