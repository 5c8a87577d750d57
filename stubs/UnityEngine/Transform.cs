// Stand-in for the Unity engine's Transform hierarchy (local/world position, rotation, scale) and RectTransform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_Pos, m_Scale = Vector3.one;
		Quaternion m_Rot = Quaternion.identity;
		internal Transform() { }

		public Vector3 localPosition { get => m_Pos; set => m_Pos = value; }
		public Quaternion localRotation { get => m_Rot; set => m_Rot = value; }
		public Vector3 localScale { get => m_Scale; set => m_Scale = value; }
		public Vector3 position
		{
			get => m_Parent is null ? m_Pos : m_Parent.TransformPoint(m_Pos);
			set => m_Pos = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent is null ? m_Rot : m_Parent.rotation * m_Rot;
			set => m_Rot = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the local scales axis by axis and ignores rotation. Under a rotated parent
		/// with non-uniform scale this can differ from Unity, which takes lossyScale from the world
		/// rotation-and-scale matrix.
		/// </summary>
		public Vector3 lossyScale => m_Parent is null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_Pos + m_Rot * Vector3.Scale(m_Scale, p);
			return m_Parent is null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(m_Rot) * ((m_Parent is null ? p : m_Parent.InverseTransformPoint(p)) - m_Pos);
			return Div(v, m_Scale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void Rotate(float xAngle, float yAngle, float zAngle) => m_Rot = m_Rot * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.m_Parent is not null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() { for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i]; }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t is not null; t = t.m_Parent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; m_Scale = p is null ? scale : Div(scale, p.lossyScale); }
			EngineHost.Refresh(m_GO);
		}
		// Path of child names, e.g. "Panel/Button"; finds inactive children too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.m_Children.FirstOrDefault(c => c.m_GO.name == part)) is null) return null;
			return t;
		}
		internal virtual void CopyFrom(Transform s) { m_Pos = s.m_Pos; m_Rot = s.m_Rot; m_Scale = s.m_Scale; }
	}

	// anchoredPosition is kept as the local x/y position (the pivot placed relative to the anchors' centre).
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		public Vector2 offsetMin
		{
			get => anchoredPosition - sizeDelta * pivot;
			set { Vector2 o = value - offsetMin; sizeDelta -= o; anchoredPosition += o * (Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
			set { Vector2 o = value - offsetMax; sizeDelta += o; anchoredPosition += o * pivot; }
		}
		internal override void CopyFrom(Transform s)
		{
			base.CopyFrom(s);
			if (s is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; sizeDelta = r.sizeDelta; pivot = r.pivot; }
		}
	}
}
