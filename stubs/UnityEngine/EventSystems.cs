// Stand-in for Unity's event system (UnityEngine.EventSystems): selection state and EventTrigger entries the host fires.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class BaseEventData
	{
		private readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public GameObject selectedObject
		{
			get { return m_EventSystem ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem) m_EventSystem.SetSelectedGameObject(value); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
		public GameObject pointerPress;
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		// Host setting: what IsPointerOverGameObject answers (no UI raycasts here).
		public static bool HostPointerOverUI = false;
		private GameObject m_Selected;

		public static EventSystem current
		{
			get
			{
				for (int i = s_Systems.Count - 1; i >= 0; i--)
				{
					if (s_Systems[i] && s_Systems[i].enabled && s_Systems[i].gameObject.activeInHierarchy) return s_Systems[i];
				}
				return null;
			}
			set { if (value) { s_Systems.Remove(value); s_Systems.Add(value); } }
		}

		public GameObject currentSelectedGameObject { get { return m_Selected ? m_Selected : null; } }
		public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
		public bool IsPointerOverGameObject() { return HostPointerOverUI; }

		protected virtual void OnEnable() { current = this; }
		protected virtual void OnDisable() { s_Systems.Remove(this); }
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		private List<Entry> m_Delegates;
		public List<Entry> triggers { get { return m_Delegates ??= new List<Entry>(); } set { m_Delegates = value; } }

		// Host entry point: dispatches an event to the entries of that type, as the input module would. With no data
		// given it builds one from EventSystem.current, and a PointerDown first selects this object if it has an
		// interactable Selectable (e.g. a Button), else clears the selection, as Unity's input module and Selectable do.
		public void Fire(EventTriggerType type, BaseEventData data = null)
		{
			if (data == null)
			{
				data = new PointerEventData(EventSystem.current) { pointerPress = gameObject };
				if (type == EventTriggerType.PointerDown)
				{
					UI.Selectable s = GetComponent<UI.Selectable>();
					data.selectedObject = s && s.interactable && s.enabled ? gameObject : null;
				}
			}
			foreach (Entry e in triggers.ToArray())
			{
				if (e.eventID == type && e.callback != null) e.callback.Invoke(data);
			}
		}
	}
}
