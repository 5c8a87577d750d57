// Stand-in for the Unity engine's base Object: null rules, names, Destroy, Find, Instantiate (clones a whole hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Dying, m_Destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => m_Id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
		public override int GetHashCode() => m_Id;
		public static implicit operator bool(Object o) => o is not null && !o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			// Any object in a hierarchy marks its root as kept in this stub, unlike Unity, which
			// accepts only root objects or components on them and warns otherwise.
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g) g.transform.root.gameObject.m_Keep = true;
		}
		public static T[] FindObjectsOfType<T>() => EngineHost.SceneComponents<T>().ToArray();
		public static T FindObjectOfType<T>() => EngineHost.SceneComponents<T>().FirstOrDefault();

		public static Object Instantiate(Object original) => Clone(original, null, null, default);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

		static Object Clone(Object orig, Transform parent, Vector3? pos, Quaternion rot)
		{
			if (!orig) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = orig as GameObject ?? (orig as Component)?.gameObject;
			if (src is null)
			{
				// An object outside a GameObject gets a shallow memberwise copy in this stub, so
				// its reference fields are shared with the original, unlike Unity, which copies
				// serialized fields by value.
				Object o = (Object)orig.MemberwiseClone();
				o.m_Id = ++s_NextId; o.name = orig.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			EngineHost.s_Suspend++;
			try
			{
				GameObject root = CopyObject(src, map, pairs);
				foreach (var (a, b) in pairs) CopyFields(a, b, a.GetType(), map, 0);
				root.name = src.name + "(Clone)";
				Transform t = root.transform;
				if (parent is not null) t.SetParent(parent, false);
				if (pos != null || parent is null) { t.position = pos ?? src.transform.position; t.rotation = pos != null ? rot : src.transform.rotation; }
			}
			finally { EngineHost.s_Suspend--; }
			GameObject clone = (GameObject)map[src];
			EngineHost.Refresh(clone);
			return (Object)map[orig];
		}

		static GameObject CopyObject(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = s.tag, layer = s.layer };
			g.m_Active = s.m_Active;
			map[s] = g; map[s.transform] = g.transform;
			g.transform.CopyFrom(s.transform);
			foreach (Component c in s.m_Comps.ToArray())
				if (!(c is Transform))
				{
					Component n = g.Add(c.GetType());
					if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
					map[c] = n; pairs.Add((c, n));
				}
			foreach (Transform ch in s.transform.m_Children.ToArray()) CopyObject(ch.gameObject, map, pairs).transform.SetParent(g.transform, false);
			return g;
		}

		// Unity's serialization rules: public or [SerializeField] fields of game types (all fields of the stand-ins' own types);
		// arrays, List<T> and [Serializable] classes by value; references into the cloned hierarchy re-pointed to the clones.
		static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object), typeof(ValueType) };
		static void CopyFields(object from, object to, Type t, Dictionary<object, object> map, int depth)
		{
			for (; t != null && Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType)
			{
				bool all = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((all || f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !f.IsInitOnly && CopyValue(f.GetValue(from), map, depth, out object v))
						f.SetValue(to, v);
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object n)) r = n; return true; }
			Type vt = v.GetType();
			if (depth > 8) return false;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), map, depth + 1, out object e); n.SetValue(e, i); }
				r = n; return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(vt);
				foreach (object x in (IList)v) { CopyValue(x, map, depth + 1, out object e); n.Add(e); }
				r = n; return true;
			}
			if (vt.Namespace?.StartsWith("System") == true || !(vt.IsDefined(typeof(SerializableAttribute), false) || vt.Assembly == typeof(Object).Assembly) || v is Delegate) return false;
			r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, r, vt, map, depth + 1);
			return true;
		}
	}
}
