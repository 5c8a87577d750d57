using UnityEngine;
using UnityEngine.UI;

// A bar over a world object (health, construction timer, asteroid crystal). The bar object is
// spawned from GameUIManager's bar prefabs and follows its anchor on screen every LateUpdate.
// The prefabs are found by child name: "BG" and "FG" (Images, FG filled by the bar coef),
// "PowerIcon" and "PowerDrainIcon" (objects switched on and off).
public class UIBar : MonoBehaviour
{
	public enum Type
	{
		Default,
		Normal,
		Resource,
		Timer
	}

	// state of the bar, kept whether a bar object exists or not
	protected Type m_Type = Type.Default;
	protected Transform m_Anchor = null;
	protected Vector3 m_Offset = Vector3.zero;
	protected float m_BarCoef = 1.0f;
	protected bool m_bForceDisplay = false;
	protected Color m_FGColor = new Color32(185, 251, 60, 255);
	protected Color m_BGColor = new Color32(42, 56, 16, 192);
	protected bool m_bPowerIcon = false;
	protected bool m_bPowerDrainIcon = false;
	protected Vector2 m_NormalBarScale = Vector2.one;
	protected Vector3 m_ScreenPosition = Vector3.zero;

	// the spawned bar object and its parts
	protected GameObject m_BarObject = null;
	protected Type m_BarObjectType = Type.Default;
	protected Image m_BG = null;
	protected Image m_FG = null;
	protected GameObject m_PowerIcon = null;
	protected GameObject m_PowerDrainIcon = null;

	void LateUpdate()
	{
		bool bShow = IsDisplayed();
		if (bShow)
		{
			Camera cam = Camera.main;
			if (cam)
			{
				m_ScreenPosition = cam.WorldToScreenPoint(m_Anchor.position + m_Offset);
				// behind the camera
				bShow = m_ScreenPosition.z > 0.0f;
			}
		}

		// a new type may need another prefab
		if (bShow && (m_BarObject == null || m_BarObjectType != GetPrefabType()))
		{
			CreateBarObject();
		}

		if (m_BarObject)
		{
			if (m_BarObject.activeSelf != bShow)
			{
				m_BarObject.SetActive(bShow);
			}
			if (bShow)
			{
				m_BarObject.transform.position = new Vector3(m_ScreenPosition.x, m_ScreenPosition.y, 0.0f);
				UpdateBarObject();
			}
		}
	}

	void OnDisable()
	{
		if (m_BarObject)
		{
			m_BarObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (m_BarObject)
		{
			Destroy(m_BarObject);
		}
	}

	// Timers always show; other bars show when forced, or when partly empty (damaged, mined).
	protected bool IsDisplayed()
	{
		if (m_Anchor == null)
		{
			return false;
		}
		if (m_bForceDisplay || m_Type == Type.Timer)
		{
			return true;
		}
		return m_BarCoef < 1.0f && m_BarCoef > 0.0f;
	}

	// GameUIManager has prefabs for Default, Resource and Timer: a Normal bar is the Default
	// prefab at the normal bar scale.
	protected Type GetPrefabType()
	{
		return m_Type == Type.Normal ? Type.Default : m_Type;
	}

	protected void CreateBarObject()
	{
		if (m_BarObject)
		{
			Destroy(m_BarObject);
		}
		m_BarObjectType = GetPrefabType();
		m_BarObject = GameUIManager.SpawnUIBar(m_BarObjectType);
		m_BG = m_FG = null;
		m_PowerIcon = m_PowerDrainIcon = null;
		if (m_BarObject)
		{
			m_BG = FindPart<Image>("BG");
			m_FG = FindPart<Image>("FG");
			Transform icon = m_BarObject.transform.Find("PowerIcon");
			m_PowerIcon = icon ? icon.gameObject : null;
			icon = m_BarObject.transform.Find("PowerDrainIcon");
			m_PowerDrainIcon = icon ? icon.gameObject : null;
		}
	}

	protected T FindPart<T>(string name) where T : Component
	{
		Transform part = m_BarObject.transform.Find(name);
		return part ? part.GetComponent<T>() : null;
	}

	protected void UpdateBarObject()
	{
		if (m_FG)
		{
			m_FG.fillAmount = m_BarCoef;
			m_FG.color = m_FGColor;
		}
		if (m_BG)
		{
			m_BG.color = m_BGColor;
		}
		if (m_PowerIcon && m_PowerIcon.activeSelf != m_bPowerIcon)
		{
			m_PowerIcon.SetActive(m_bPowerIcon);
		}
		if (m_PowerDrainIcon && m_PowerDrainIcon.activeSelf != m_bPowerDrainIcon)
		{
			m_PowerDrainIcon.SetActive(m_bPowerDrainIcon);
		}
		Vector2 scale = m_Type == Type.Normal ? m_NormalBarScale : Vector2.one;
		m_BarObject.transform.localScale = new Vector3(scale.x, scale.y, 1.0f);
	}

	public void SetAnchorObject(Transform anchor)
	{
		m_Anchor = anchor;
	}

	public void SetOffset(Vector3 offset)
	{
		m_Offset = offset;
	}

	public void SetBarType(Type type)
	{
		m_Type = type;
	}

	public void SetBarCoef(float coef)
	{
		m_BarCoef = Mathf.Clamp01(coef);
	}

	public void SetBarForceDisplay(bool bOn)
	{
		m_bForceDisplay = bOn;
	}

	public void SetFGColor(Color color)
	{
		m_FGColor = color;
	}

	public void SetBGColor(Color color)
	{
		m_BGColor = color;
	}

	public void SetPowerIcon(bool bOn)
	{
		m_bPowerIcon = bOn;
	}

	public void SetPowerDrainIcon(bool bOn)
	{
		m_bPowerDrainIcon = bOn;
	}

	public void SetNormalBarScale(Vector2 scale)
	{
		m_NormalBarScale = scale;
	}
}
