// Stand-in for the Unity engine's Component and Behaviour (enabled state, OnEnable/OnDisable on change).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GO;
		public GameObject gameObject => m_GO;
		public Transform transform => m_GO.m_T;
		public string tag { get => m_GO.tag; set => m_GO.tag = value; }
		public override string name { get => m_GO?.name; set => m_GO.name = value; }
		/// <summary>
		/// Compares the strings only, so an undefined tag just gives false here. Unity reports an
		/// error for a tag that is not in the project's tag list.
		/// </summary>
		public bool CompareTag(string t) => m_GO.tag == t;
		public T GetComponent<T>() => m_GO.GetComponent<T>();
		public Component GetComponent(Type t) => m_GO.GetComponent(t);
		public T[] GetComponents<T>() => m_GO.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GO.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => m_GO.GetComponentInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GO.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GO.GetComponentInParent<T>();
		public Component GetComponentInParent(Type t) => m_GO.GetComponentInParent(t);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true, m_Awoken, m_On, m_Started;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; EngineHost.Refresh(new List<Behaviour> { this }); }
		}
		public bool isActiveAndEnabled => m_Enabled && m_GO.activeInHierarchy;
	}
}
