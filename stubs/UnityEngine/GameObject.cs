// Stand-in for the Unity engine's GameObject: components, activation, tag/layer, scene-wide Find.
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Comps = new List<Component>();
		internal Transform m_T;
		internal bool m_Active = true, m_Keep, m_Prefab;
		/// <summary>
		/// Any string is kept as a tag here, while Unity throws when a tag that is not defined is
		/// set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// other values.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_T = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			m_T.m_GO = this;
			m_Comps.Add(m_T);
			EngineHost.s_Objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => m_T;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (m_T.m_Parent is null || m_T.m_Parent.m_GO.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (t == typeof(RectTransform) && !(m_T is RectTransform))
			{
				var r = new RectTransform { m_GO = this, m_Parent = m_T.m_Parent, m_Children = m_T.m_Children };
				r.CopyFrom(m_T);
				if (r.m_Parent is not null) r.m_Parent.m_Children[r.m_Parent.m_Children.IndexOf(m_T)] = r;
				foreach (Transform c in r.m_Children) c.m_Parent = r;
				m_T.m_Destroyed = true;
				m_Comps[0] = m_T = r;
			}
			if (typeof(Transform).IsAssignableFrom(t)) return m_T;
			foreach (RequireComponent q in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(q.m_Type0) is null) AddComponent(q.m_Type0);
			Component n = Add(t);
			if (n is Behaviour b) EngineHost.Refresh(new List<Behaviour> { b });
			return n;
		}
		internal Component Add(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			// As Unity's serializer does, a serialized array field of a game component starts empty, not null.
			for (Type ty = t; ty != null && ty.Assembly != typeof(Object).Assembly; ty = ty.BaseType)
				foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsArray && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			c.m_GO = this;
			m_Comps.Add(c);
			if (c is Behaviour b) EngineHost.s_Behaviours.Add(b);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_Comps) if (c is T r) return r; return default; }
		public Component GetComponent(Type t) => m_Comps.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => m_Comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Walk(includeInactive).OfType<T>().FirstOrDefault();
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => Walk(includeInactive).FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).OfType<T>().ToArray();
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type t)
		{
			for (Transform p = m_T; p is not null; p = p.m_Parent) { Component c = p.m_GO.GetComponent(t); if (c is not null) return c; }
			return null;
		}
		internal IEnumerable<Component> Walk(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in m_Comps.ToArray()) yield return c;
			foreach (Transform ch in m_T.m_Children.ToArray())
				foreach (Component c in ch.m_GO.Walk(includeInactive)) yield return c;
		}

		// Name or path ("A/B/C", "/Root/B"); active scene objects only.
		public static GameObject Find(string name) => Scene().FirstOrDefault(g => g.PathIs(name));
		/// <summary>
		/// A tag that is not defined just finds nothing here, giving null (or an empty array
		/// below), unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Scene().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Scene().Where(g => g.tag == tag).ToArray();
		static IEnumerable<GameObject> Scene() => EngineHost.s_Objects.ToArray().Where(g => g.activeInHierarchy && EngineHost.InScene(g));
		bool PathIs(string path)
		{
			string[] parts = path.Split('/');
			Transform t = m_T;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
			{
				if (i == 0 && parts[0] == "" && parts.Length > 1) return t is null;
				if (t is null || t.m_GO.name != parts[i]) return false;
			}
			return true;
		}
	}
}
