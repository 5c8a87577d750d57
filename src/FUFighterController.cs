/*
 * Controls a friendly fighter tethered to another object. Start applies persistent upgrades and
 * starts it in Recharging. LaunchFinished later moves it to the launch point and makes it Active.
 * While Active, Update lowers it to HEIGHT and sends it back to the tether when it has no target.
 * It kills itself once the tether object is gone.
 */
using UnityEngine;

public class FUFighterController : FriendlyUnitController 
{

	protected const float HEIGHT = -2f;
	protected const float HEIGHT_DIST = 1f;
	protected const float HEIGHT_SPEED = 2f;
	
	public void LaunchFinished(Vector3 launchPos)
	{
		SetState(State.Active);
		
		transform.position = launchPos;
		
		// hack to position it right before we transition to active
		Rigidbody rb = GetComponent<Rigidbody>();
		if(rb)
		{
			// Applies a one-off push of 3.6 units along negative y, and only if a rigidbody is
			// present.
			rb.AddForce(new Vector3(0, -3.6f, 0), ForceMode.Impulse);
		}

		DailyQuestManager.NotifyFriendlyUnitBuilt(GetFriendlyUnitType());
	}

	public override void Start()
	{
		base.Start();

		// get the upgrades
		PersistentData data = PersistentDataManager.GetData();

		if(m_Health)
		{
			// Scales the maximum by one plus the upgrade effect; for example, 100 with an effect
			// of 0.25 becomes 125.
			m_Health.SetHealthMax(m_Health.GetHealthMax() + m_Health.GetHealthMax() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Shipyard_Fighter_Health));
		}
		
		if(m_MainWeapon)
		{
			// Damage uses the same scaling as health.
			m_MainWeapon.SetShotDamage(m_MainWeapon.GetShotDamage() + m_MainWeapon.GetShotDamage() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Shipyard_Fighter_Damage));
		}

        // set color of UIBar
		if (m_UIBar) {
            m_UIBar.SetBGColor(new Color32(42, 56, 16, 192));
            m_UIBar.SetFGColor(new Color32(185, 251, 60, 255));  
        }

		// Targeting stays off until LaunchFinished switches the fighter to Active.
		SetState(State.Recharging);
    }
	
	public override void Update()
	{
		base.Update();
		
		// over-ride this here
		
		if(m_TetherObject == null)
		{
			Kill();
		}
		else
		{
			if(m_State == State.Active)
			{
				// Descends at 2 units per second and clamps at -2; for example, starting from a z
				// of 0 takes one second.
				if(transform.position.z > HEIGHT)
				{
					Vector3 pos = transform.position;
					
					pos.z -= Time.deltaTime*HEIGHT_SPEED;
					if(pos.z < HEIGHT)
					{
						pos.z = HEIGHT;
					}
					
					transform.position = pos;
				}
				
				if(m_MainTargeting && m_MV && m_MainTargeting.GetCurrentTarget() == null)
				{
					m_MV.SetTargetObject(m_TetherObject);
				}
			}
		}
	}
	
	public override FriendlyUnitType GetFriendlyUnitType()
	{
		return FriendlyUnitType.Fighter;
	}
	
	protected override void SetState(State newState)
	{
		// Skips repeat calls, so the base transition and the toggles below run only on a real
		// change.
		if( newState != m_State)
		{
			base.SetState(newState);
			
			if(m_State == State.Recharging)
			{
				// A recharging fighter neither targets anything nor can be targeted. Returning and
				// Launching leave both settings as they were.
				Utils.MultiComponentSetEnabled(m_Targetings, false);
				m_IsTargetable = false;
			}
			else if(m_State == State.Returning || m_State == State.Launching)
			{
				// do nothing
			}
			else if(m_State == State.Active)
			{
				Utils.MultiComponentSetEnabled(m_Targetings, true);
				m_IsTargetable = true;
			}
		}
	}
}
