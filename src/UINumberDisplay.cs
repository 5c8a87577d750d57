using UnityEngine;
using UnityEngine.UI;

// Shows a number in a Text; a new value is counted toward over m_CountTime seconds (real time, so
// it also counts while the game is paused).
public class UINumberDisplay : MonoBehaviour
{
	// the text to write into, this object's (or a child's) Text when not set
	public Text m_Text = null;
	// seconds to count to a new value; 0 shows it at once
	public float m_CountTime = 0.5f;

	protected bool m_bValueSet = false;
	protected int m_TargetValue = 0;
	protected float m_ShownValue = 0.0f;
	protected float m_CountSpeed = 0.0f;

	void Awake()
	{
		if (m_Text == null)
		{
			m_Text = GetComponentInChildren<Text>();
		}
	}

	void Update()
	{
		if (m_bValueSet && m_ShownValue != m_TargetValue)
		{
			float step = m_CountSpeed * Time.unscaledDeltaTime;
			if (Mathf.Abs(m_TargetValue - m_ShownValue) <= step)
			{
				m_ShownValue = m_TargetValue;
			}
			else
			{
				m_ShownValue += m_TargetValue > m_ShownValue ? step : -step;
			}
			ShowValue();
		}
	}

	public void SetValue(int value)
	{
		// the first value is shown at once, not counted up from 0
		if (!m_bValueSet || m_CountTime <= 0.0f)
		{
			m_bValueSet = true;
			m_TargetValue = value;
			m_ShownValue = value;
			ShowValue();
		}
		else if (value != m_TargetValue)
		{
			m_TargetValue = value;
			m_CountSpeed = Mathf.Abs(m_TargetValue - m_ShownValue) / m_CountTime;
		}
	}

	protected void ShowValue()
	{
		if (m_Text)
		{
			m_Text.text = Mathf.RoundToInt(m_ShownValue).ToString();
		}
	}
}
