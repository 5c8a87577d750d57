/*
 * Cross-fades between a cloaked and a revealed child model, following the cloaking component's
 * state. m_Alpha moves at FADE_SPEED per second, so a full fade takes one second.
 */
using UnityEngine;

public class EnemyStealthFighterController : EnemyController 
{
	protected const float FADE_SPEED = 1.0f;

	protected GameObject m_CloakedObject;
	protected GameObject m_RevealedObject;

	protected float m_Alpha = 1.0f;
	
	public override void Start()
	{
		base.Start();
		
		m_CloakedObject = transform.Find("nme_fighter_cloaked").gameObject;
		m_RevealedObject = transform.Find("nme_fighter").gameObject;
		
		m_CloakedObject.SetActive(true);
		m_RevealedObject.SetActive(false);
		// Starts fully cloaked.
		m_Alpha = 0.0f;
	}
	
	public override void Update()
	{
		base.Update();
		
		if(m_Cloaking)
		{
			bool bCloaked = m_Cloaking.IsCloaked();
			
			if(bCloaked)
			{
				m_Alpha -= Time.deltaTime * FADE_SPEED;
			}
			else
			{
				m_Alpha += Time.deltaTime * FADE_SPEED;
			}
			
			m_Alpha = Mathf.Clamp(m_Alpha, 0.0f, 1.0f);
			
			// will hide it if max, and show it if not min
			m_CloakedObject.SetActive(m_Alpha < 1.0f);
			// At a midway value such as 0.5, both models are active at once, which gives the
			// cross-fade.
			m_RevealedObject.SetActive(m_Alpha > 0.0f);
            
			// Only tints the revealed model while it is visible.
			if(m_Alpha > 0.0f)
			{
				Color color = new Color(1, 1, 1, m_Alpha);
				m_MaterialManager.SetMaterialColorCoef(color);
			}
		}
	}
	
	public override EnemyType GetEnemyType()
	{
		return EnemyType.StealthFighter;
	}
}
