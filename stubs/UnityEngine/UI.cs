// Stand-in for Unity's UI module (UnityEngine.UI): keeps state, fires the value events, draws nothing.
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		// No font metrics here: half the font size per visible character (rich-text tags left out).
		public virtual float preferredWidth { get { return Regex.Replace(m_Text, "<[^>]*>", "").Length * m_FontSize * 0.5f; } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		private ButtonClickedEvent m_OnClick;
		/// <summary>
		/// Nothing in this stub invokes onClick, unlike Unity's Button, which invokes it on a
		/// pointer click or submit while active and interactable.
		/// </summary>
		public ButtonClickedEvent onClick { get { return m_OnClick ??= new ButtonClickedEvent(); } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value = 0f;
		private SliderEvent m_OnValueChanged;
		public SliderEvent onValueChanged { get { return m_OnValueChanged ??= new SliderEvent(); } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public virtual float value { get { return m_Value; } set { Set(value); } }
		private void Set(float input)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] private bool m_IsOn = true;
		private ToggleEvent m_OnValueChanged;
		public ToggleEvent onValueChanged { get { return m_OnValueChanged ??= new ToggleEvent(); } set { m_OnValueChanged = value; } }
		public bool isOn { get { return m_IsOn; } set { Set(value); } }
		/// <summary>
		/// Unlike Unity's Toggle, there is no toggle group here, so setting isOn never switches
		/// other toggles off; it only stores the value and fires onValueChanged on a change.
		/// </summary>
		private void Set(bool value)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			onValueChanged.Invoke(value);
		}
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}
