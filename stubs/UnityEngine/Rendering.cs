// Stand-in for Unity's rendering, particles, animation and IMGUI: state is kept (and runs against the clock), nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static int PropertyToID(string name)
		{
			lock (s_Ids) { if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
		}
		/// <summary>
		/// Any name gives a shader here, made on first request and kept per name; Unity's
		/// Shader.Find returns null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] m_Pixels;
		public Texture2D(int width, int height) { base.width = width; base.height = height; m_Pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		/// <summary>
		/// Apply does nothing in this stub, while Unity's Apply uploads the changed pixels to the
		/// GPU; SetPixel and GetPixel here read and write the array straight away.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object { }

	// Properties by id (Shader.PropertyToID); "_Color" and "_MainTex" back color and mainTextureOffset.
	public class Material : Object
	{
		private static readonly int s_Color = Shader.PropertyToID("_Color"), s_MainTex = Shader.PropertyToID("_MainTex");
		private readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
		private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		private readonly Dictionary<int, Vector2> m_Offsets = new Dictionary<int, Vector2>();
		internal Renderer m_Owner;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			m_Colors = new Dictionary<int, Color>(source.m_Colors);
			m_Floats = new Dictionary<int, float>(source.m_Floats);
			m_Offsets = new Dictionary<int, Vector2>(source.m_Offsets);
		}

		public Color color { get { return GetColor(s_Color); } set { SetColor(s_Color, value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset(s_MainTex); } set { SetTextureOffset(s_MainTex, value); } }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int nameID) { return m_Colors.TryGetValue(nameID, out Color c) ? c : Color.white; }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { return m_Floats.TryGetValue(nameID, out float f) ? f : 0f; }
		public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
		public void SetTextureOffset(int nameID, Vector2 value) { m_Offsets[nameID] = value; }
		public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Shader.PropertyToID(name)); }
		public Vector2 GetTextureOffset(int nameID) { return m_Offsets.TryGetValue(nameID, out Vector2 v) ? v : Vector2.zero; }
	}

	// Not a Behaviour in Unity: it has its own enabled flag. Reading material/materials gives this renderer its own copies.
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[1];

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		public Material material { get { return materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
				{
					Material m = m_Materials[i];
					if (!m || m.m_Owner != this) m_Materials[i] = new Material(m ? m : new Material(Shader.Find("Standard"))) { m_Owner = this, name = (m ? m.name : "Default") + " (Instance)" };
				}
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public bool useWorldSpace = true;

		public int positionCount
		{
			get { return m_Positions.Count; }
			set { while (m_Positions.Count > Mathf.Max(0, value)) m_Positions.RemoveAt(m_Positions.Count - 1); while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetPositions(Vector3[] positions) { positionCount = positions.Length; for (int i = 0; i < positions.Length; i++) m_Positions[i] = positions[i]; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	// A clock model of a particle system: it emits rateOverTime particles a second while playing with emission on
	// (for duration seconds unless looping) and each lives startLifetime seconds. Play on Awake counts from creation.
	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem m_PS;
			public bool enabled { get { return m_PS.m_Emit; } set { m_PS.SetEmission(value); } }
			public float rateOverTimeMultiplier { get { return m_PS.m_Rate; } set { m_PS.m_Rate = value; } }
		}

		public struct MainModule
		{
			internal ParticleSystem m_PS;
			public bool loop { get { return m_PS.m_Loop; } set { m_PS.m_Loop = value; } }
			public float duration { get { return m_PS.m_Duration; } set { m_PS.m_Duration = value; } }
			public float startLifetime { get { return m_PS.m_Lifetime; } set { m_PS.m_Lifetime = value; } }
			public bool playOnAwake { get { return m_PS.m_PlayOnAwake; } set { m_PS.m_PlayOnAwake = value; } }
		}

		private const float Inf = float.MaxValue;
		private bool m_Loop = true, m_Emit = true, m_PlayOnAwake = true;
		private float m_Duration = 5f, m_Lifetime = 5f, m_Rate = 10f;
		// Run state: emitting over [m_EmitFrom, m_EmitTo); the particles of the last finished emission [m_OldFrom, m_OldTo) die out.
		[NonSerialized] private bool m_Init, m_Playing, m_Paused;
		[NonSerialized] private float m_Created = Time.time, m_PauseAt, m_Start, m_EmitFrom, m_EmitTo, m_OldFrom, m_OldTo;

		public EmissionModule emission { get { return new EmissionModule { m_PS = this }; } }
		public MainModule main { get { return new MainModule { m_PS = this }; } }

		private float Now { get { return m_Paused ? m_PauseAt : Time.time; } }
		private void Init()
		{
			if (m_Init) return;
			m_Init = true; m_EmitFrom = m_EmitTo = m_OldFrom = m_OldTo = -Inf;
			if (m_PlayOnAwake) Begin(m_Created);
		}
		private void Begin(float t) { m_Playing = true; m_Start = t; if (m_Emit) Open(t); }
		private void Open(float t) { Close(t); m_EmitFrom = t; m_EmitTo = m_Loop ? Inf : Mathf.Max(t, m_Start + m_Duration); }
		private void Close(float t)
		{
			float end = Mathf.Min(m_EmitTo, t);
			if (end > m_EmitFrom) { m_OldFrom = t < m_OldTo + m_Lifetime ? Mathf.Min(m_OldFrom, m_EmitFrom) : m_EmitFrom; m_OldTo = end; }
			m_EmitFrom = m_EmitTo = -Inf;
		}
		private void Shift(float d) { m_Start += d; m_EmitFrom += d; m_EmitTo += d; m_OldFrom += d; m_OldTo += d; }
		private void SetEmission(bool on)
		{
			Init();
			if (m_Emit == on) return;
			m_Emit = on;
			if (!on) Close(Now); else if (m_Playing) Open(Now);
		}
		private void Each(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren) { a(this); return; }
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) a(ps);
		}

		public int particleCount
		{
			get
			{
				Init();
				return Alive(m_EmitFrom, m_EmitTo) + Alive(m_OldFrom, m_OldTo);
			}
		}
		private int Alive(float from, float to) { float t = Now; return Mathf.CeilToInt(m_Rate * Mathf.Max(0f, Mathf.Min(to, t) - Mathf.Max(from, t - m_Lifetime))); }
		public bool isPlaying { get { Init(); return m_Playing && !m_Paused && (m_Loop || Now < m_Start + m_Duration || particleCount > 0); } }
		public bool isStopped { get { return !isPlaying && !m_Paused && particleCount == 0; } }

		public void Play(bool withChildren = true) { Each(withChildren, ps => ps.PlayOne()); }
		private void PlayOne()
		{
			Init();
			if (m_Paused) { Shift(Time.time - m_PauseAt); m_Paused = false; m_Playing = true; return; }
			if (isPlaying) return;
			Close(Time.time);
			Begin(Time.time);
		}
		public void Stop(bool withChildren = true) { Each(withChildren, ps => { ps.Init(); ps.Close(ps.Now); ps.m_Playing = ps.m_Paused = false; }); }
		public void Pause(bool withChildren = true) { Each(withChildren, ps => { ps.Init(); if (!ps.m_Paused) { ps.m_PauseAt = Time.time; ps.m_Paused = true; } }); }
		public void Clear(bool withChildren = true)
		{
			Each(withChildren, ps =>
			{
				ps.Init();
				float t = ps.Now;
				ps.m_OldFrom = ps.m_OldTo = -Inf;
				if (ps.m_EmitFrom <= t && t < ps.m_EmitTo) ps.m_EmitFrom = t; else ps.m_EmitFrom = ps.m_EmitTo = -Inf;
			});
		}
		// Runs the system t seconds ahead (from a fresh start with restart) and leaves it paused; Play resumes it.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			Each(withChildren, ps =>
			{
				ps.Init();
				float n = ps.Now;
				if (restart) { ps.Close(n); ps.m_OldFrom = ps.m_OldTo = -Inf; ps.Begin(n); }
				ps.Shift(-t);
				ps.m_PauseAt = n; ps.m_Paused = true;
			});
		}
	}

	// Plays one clip of clipLength seconds (scaled time); Loop, PingPong and ClampForever keep it playing until Stop.
	public class Animation : Behaviour
	{
		public float clipLength = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private float m_Start;

		public bool isPlaying
		{
			get { return m_Playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || Time.time < m_Start + clipLength); }
		}
		public bool Play() { return Play(null); }
		/// <summary>
		/// The name is ignored and true is always returned; Unity plays the named clip and returns
		/// false when there is no clip it can play.
		/// </summary>
		public bool Play(string animation) { m_Playing = true; m_Start = Time.time; return true; }
		public void Stop() { m_Playing = false; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public bool IsName(string name) { return name == m_Name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] private string m_State;
		/// <summary>
		/// The state changes at once, so GetCurrentAnimatorStateInfo reports it in the same frame;
		/// in Unity the change shows only after the Animator next updates. Layer and normalizedTime
		/// are ignored here.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_State = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State }; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIContent
	{
		public string text = "";
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }
	}
}
