using UnityEngine;

/// <summary>
/// Stores power, generating m_PowerGenSpeed per second while enabled, up to m_PowerMax. Batteries
/// and constructions draw from it over the power node network.
/// </summary>
public class PowerGenerator : MonoBehaviour
{
	public float m_PowerGenSpeed = 1.0f;
	public float m_PowerMax = 100.0f;
	// Power held at start; the level definition may replace it for prebuilt structures.
	public float m_Power = 0.0f;

	protected UIBar m_UIBar;
	protected float m_LastBarCoef = -1.0f;

	void Awake()
	{
		m_UIBar = gameObject.AddComponent<UIBar>();
		if (m_UIBar)
		{
			PowerBattery.InitPowerBar(m_UIBar, gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Disabled generators (placing, building) keep their power but make none.
		m_Power = Mathf.Min(m_Power + m_PowerGenSpeed * Time.deltaTime, m_PowerMax);

		float coef = GetPowerCoef();
		if (m_UIBar && coef != m_LastBarCoef)
		{
			m_LastBarCoef = coef;
			m_UIBar.SetBarCoef(coef);
		}
	}

	public float GetPower()
	{
		return m_Power;
	}

	public float GetPowerMax()
	{
		return m_PowerMax;
	}

	public void SetPowerMax(float max)
	{
		m_PowerMax = max;
		if (m_Power > m_PowerMax)
		{
			m_Power = m_PowerMax;
		}
	}

	public float GetPowerCoef()
	{
		return m_PowerMax > 0.0f ? m_Power / m_PowerMax : 0.0f;
	}

	public float GetPowerGenSpeed()
	{
		return m_PowerGenSpeed;
	}

	public void SetPowerGenSpeed(float speed)
	{
		m_PowerGenSpeed = speed;
	}

	/// <summary>
	/// Takes up to amount and returns what was actually taken: asking 5 with 3 stored gives 3.
	/// </summary>
	public float RemovePower(float amount)
	{
		float removed = Mathf.Clamp(amount, 0.0f, m_Power);
		m_Power -= removed;
		return removed;
	}

	public void ShowPowerBar(bool bShow)
	{
		if (m_UIBar)
		{
			m_UIBar.SetBarForceDisplay(bShow);
		}
	}
}
