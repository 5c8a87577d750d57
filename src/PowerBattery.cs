using UnityEngine;

/// <summary>
/// A consumer's power store. While enabled and its structure is built, it charges at m_ChargeSpeed
/// per second from the generator its PowerNode finds over the network, up to m_PowerMax.
/// </summary>
public class PowerBattery : MonoBehaviour
{
	public float m_PowerMax = 10.0f;
	public float m_ChargeSpeed = 2.0f;
	// Power held at start; the level definition may replace it for prebuilt structures.
	public float m_Power = 0.0f;

	protected PowerNode m_PowerNode;
	protected StructureController m_Structure;
	protected PowerGenerator m_Generator;
	protected float m_PathFindTimer;
	protected int m_NetworkVersion = -1;
	protected UIBar m_UIBar;
	protected float m_LastBarCoef = -1.0f;

	void Awake()
	{
		m_PowerNode = GetComponent<PowerNode>();
		m_Structure = GetComponent<StructureController>();

		m_UIBar = gameObject.AddComponent<UIBar>();
		if (m_UIBar)
		{
			InitPowerBar(m_UIBar, gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Only a finished structure charges; one being placed or built has no working link yet.
		bool bCanCharge = m_PowerNode && (m_Structure == null || m_Structure.GetState() == StructureState.Normal);
		if (bCanCharge)
		{
			// The route is searched again every CMP_POWER_NODE_PATHFIND_TIME (a drained generator
			// is left within a second) and at once when a link was made or cut.
			m_PathFindTimer -= Time.deltaTime;
			if (m_PathFindTimer <= 0.0f || m_NetworkVersion != PowerNode.GetNetworkVersion())
			{
				m_PathFindTimer = GlobalDefines.CMP_POWER_NODE_PATHFIND_TIME;
				m_NetworkVersion = PowerNode.GetNetworkVersion();
				m_Generator = m_PowerNode.PathFindToGenerator();
			}

			if (m_Generator && m_Power < m_PowerMax)
			{
				float wanted = Mathf.Min(m_ChargeSpeed * Time.deltaTime, m_PowerMax - m_Power);
				m_Power += m_Generator.RemovePower(wanted);
			}
		}
		else
		{
			m_Generator = null;
			m_NetworkVersion = -1;
		}

		float coef = GetPowerCoef();
		if (m_UIBar && coef != m_LastBarCoef)
		{
			m_LastBarCoef = coef;
			m_UIBar.SetBarCoef(coef);
		}
	}

	void OnDisable()
	{
		// A user-disabled structure drops its route; it is searched again once re-enabled.
		m_Generator = null;
		m_NetworkVersion = -1;
	}

	public float GetPower()
	{
		return m_Power;
	}

	public float GetPowerCoef()
	{
		return m_PowerMax > 0.0f ? m_Power / m_PowerMax : 0.0f;
	}

	/// <summary>
	/// Takes up to amount and returns what was actually taken.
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

	// Shared by generators and batteries: a blue bar with the power icon, just under the health bar.
	public static void InitPowerBar(UIBar bar, GameObject owner)
	{
		bar.SetAnchorObject(owner.transform);
		bar.SetBarType(UIBar.Type.Normal);

		Collider col = owner.GetComponent<Collider>();
		float height = col ? col.bounds.size.y / 2.0f : 0.5f;
		bar.SetOffset(new Vector3(0.0f, height + 0.6f, 0.0f));
		bar.SetBGColor(new Color32(16, 32, 64, 192));
		bar.SetFGColor(new Color32(60, 160, 255, 255));
		bar.SetPowerIcon(true);
	}
}
