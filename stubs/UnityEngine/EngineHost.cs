// Stand-in for the Unity player loop: the host-facing EngineHost runs frames, sends messages, builds scenes, destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> SceneBuilder;
		public static Action<string> Log = Console.WriteLine;
		public static string PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
		public static List<string> SceneNames = new List<string>();
		public static bool QuitRequested;
		public static int ScreenWidth { get; private set; } = 1280;
		public static int ScreenHeight { get; private set; } = 720;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		internal static readonly List<(MonoBehaviour b, string name, double at)> s_Invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static readonly List<(Object o, double at)> s_Destroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>
		/// Layers 1 and 4 have no name here, so LayerName gives "" for them, while in Unity they
		/// are the built-in TransparentFX and Water layers.
		/// </summary>
		static readonly string[] s_LayerNames = new[] { "Default", null, "Ignore Raycast", null, null, "UI" }.Concat(new string[26]).ToArray();
		internal static string s_Scene = "", s_PendingScene;
		internal static int s_Suspend;
		static bool s_Building, s_InFrame;

		public static void SetScreen(int width, int height) { ScreenWidth = width; ScreenHeight = height; }
		public static void SetLayer(int index, string name) => s_LayerNames[index] = name;
		public static string LayerName(int index) => index >= 0 && index < 32 ? s_LayerNames[index] ?? "" : "";
		public static int LayerIndex(string name) => name == null ? -1 : Array.IndexOf(s_LayerNames, name);
		public static void SetPointer(Vector3 screenPos, bool down) => Input.Set(screenPos, down);
		// Turns the mouse wheel: Input.GetAxis("Mouse ScrollWheel") gives delta for the next frame.
		public static void SetScroll(float delta) => Input.Scroll(delta);
		public static void ApplicationPause(bool paused) { foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_On) Call(b, "OnApplicationPause", paused); }

		// An asset: no messages, not found by Find/FindObjectsOfType/Physics, survives scene loads; Instantiate clones it into the scene.
		public static GameObject CreatePrefab(string name) => new GameObject(name) { m_Prefab = true };

		public static void BeginSceneBuild() => s_Building = true;
		// Awake for every active scene behaviour not yet awake, then OnEnable (creation order), as a scene load does.
		public static void EndSceneBuild() { s_Building = false; Refresh(s_Behaviours.ToList()); }

		public static void Reset()
		{
			s_Building = s_InFrame = false; s_Suspend = 0;
			foreach (GameObject g in s_Objects.ToArray()) if (g.m_T.m_Parent is null) DestroyNow(g);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Invokes.Clear(); s_Loads.Clear(); s_Routines.Clear(); s_Destroys.Clear();
			s_Scene = ""; s_PendingScene = null; QuitRequested = false;
			Time.Reset(); Input.Reset();
		}

		// One frame of dt real seconds, in Unity's order.
		public static void Step(float dt)
		{
			s_InFrame = true;
			Time.frameCount++;
			// dt is used whole here, while Unity caps a frame's delta time at
			// Time.maximumDeltaTime, which also limits how many FixedUpdate steps a long frame
			// runs.
			Time.unscaledDeltaTime = dt; Time.s_Dt = dt * Time.timeScale;
			Time.s_Unscaled += dt; Time.s_Time += Time.s_Dt;
			Input.NextFrame();
			Starts();
			for (float f = Time.fixedDeltaTime; f > 0 && Time.s_FixedTime + f <= Time.s_Time + 1e-6; )
			{
				Time.s_FixedTime += f; Time.s_InFixed = true;
				try { Each("FixedUpdate"); Physics.Simulate(f); }
				finally { Time.s_InFixed = false; }
			}
			Starts();
			Each("Update");
			foreach (var i in s_Invokes.Where(i => Time.s_Time >= i.at).ToArray()) { s_Invokes.Remove(i); if (i.b) Call(i.b, i.name); }
			Routines(false);
			Each("LateUpdate");
			Routines(true);
			for (int n; (n = s_Destroys.FindIndex(d => Time.s_Time >= d.at)) >= 0; ) { Object o = s_Destroys[n].o; s_Destroys.RemoveAt(n); DestroyNow(o); }
			foreach (AsyncOperation op in s_Loads.ToArray())
			{
				op.progress = op.allowSceneActivation ? 1f : 0.9f;
				if (op.allowSceneActivation) { s_Loads.Remove(op); s_PendingScene = op.m_Scene; op.isDone = true; }
			}
			while (s_PendingScene != null) { string s = s_PendingScene; s_PendingScene = null; Load(s); }
			s_InFrame = false;
		}

		internal static void LoadScene(string name) { if (s_InFrame) s_PendingScene = name; else Load(name); }
		static void Load(string name)
		{
			foreach (GameObject g in s_Objects.ToArray()) if (g.m_T.m_Parent is null && !g.m_Keep && !g.m_Prefab) DestroyNow(g);
			s_Scene = name;
			BeginSceneBuild();
			SceneBuilder?.Invoke(name);
			EndSceneBuild();
		}

		public static IEnumerable<GameObject> RootObjects() => s_Objects.Where(g => InScene(g) && g.m_T.parent == null).ToList();
		internal static bool InScene(GameObject g) => !g.m_Dying && !g.m_T.root.m_GO.m_Prefab;
		static bool On(Behaviour b) => b.m_Enabled && !b.m_Dying && b.m_GO.activeInHierarchy && InScene(b.m_GO);

		// Every component of type T (class or interface) on active, non-asset objects.
		internal static IEnumerable<T> SceneComponents<T>()
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject g = s_Objects[i];
				if (g.activeInHierarchy && InScene(g))
					for (int k = 0; k < g.m_Comps.Count; k++) if (g.m_Comps[k] is T t) yield return t;
			}
		}

		internal static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (Component c in go.m_Comps.ToArray()) if (c is MonoBehaviour b && b.m_Enabled && !b.m_Dying) Call(b, method, arg);
		}

		// Brings the message state of these behaviours in line with their enabled/active state:
		// OnDisable, then Awake for those first active, then OnEnable. Nothing while a scene or clone is being built.
		internal static void Refresh(GameObject g)
		{
			var list = new List<Behaviour>();
			foreach (Component c in g.Walk(true)) if (c is Behaviour b) list.Add(b);
			Refresh(list);
		}
		internal static void Refresh(List<Behaviour> list)
		{
			if (s_Building || s_Suspend > 0) return;
			foreach (Behaviour b in list) if (!b.m_GO.activeInHierarchy) StopRoutines(b, null);
			foreach (Behaviour b in list) if (b.m_On && !On(b)) { b.m_On = false; Call(b, "OnDisable"); }
			foreach (Behaviour b in list) if (!b.m_Awoken && !b.m_Dying && b.m_GO.activeInHierarchy && InScene(b.m_GO)) { b.m_Awoken = true; Call(b, "Awake"); }
			foreach (Behaviour b in list) if (!b.m_On && b.m_Awoken && On(b)) { b.m_On = true; Call(b, "OnEnable"); }
		}

		static void Starts() { foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_On && !b.m_Started) { b.m_Started = true; Call(b, "Start"); } }
		static void Each(string msg) { foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_On && b.m_Started) Call(b, msg); }

		// The most-derived method of that name (any visibility, 0 or 1 parameter); an IEnumerator result runs as a coroutine.
		static void Call(Behaviour b, string name, object arg = null)
		{
			Type t = b.GetType();
			if (!s_Methods.TryGetValue((t, name), out MethodInfo m))
			{
				for (Type c = t; m == null && c != typeof(Behaviour); c = c.BaseType)
					m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				s_Methods[(t, name)] = m;
			}
			if (m == null) return;
			try { if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e); }
			catch (Exception x) { Log?.Invoke("Exception in " + t.Name + "." + name + ": " + (x.InnerException ?? x)); }
		}

		internal static void Destroy(Object o, float t)
		{
			if (o) s_Destroys.Add((o, Time.s_Time + t));
		}
		// OnDisable then OnDestroy for every behaviour of the object and its children; then they are gone (== null).
		internal static void DestroyNow(Object o)
		{
			if (!o || o.m_Dying) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			var gos = new List<GameObject>();
			var comps = new List<Component>();
			if (o is GameObject g) { Collect(g, gos); foreach (GameObject x in gos) comps.AddRange(x.m_Comps); }
			else if (o is Component c) comps.Add(c);
			o.m_Dying = true;
			foreach (GameObject x in gos) x.m_Dying = true;
			foreach (Component x in comps) x.m_Dying = true;
			var bs = comps.OfType<Behaviour>().ToList();
			foreach (Behaviour b in bs) { StopRoutines(b, null); if (b.m_On) { b.m_On = false; Call(b, "OnDisable"); } }
			foreach (Behaviour b in bs) if (b.m_Awoken) Call(b, "OnDestroy");
			if (o is GameObject r) r.m_T.m_Parent?.m_Children.Remove(r.m_T);
			else if (o is Component k) k.m_GO.m_Comps.Remove(k);
			foreach (GameObject x in gos) s_Objects.Remove(x);
			foreach (Behaviour b in bs) s_Behaviours.Remove(b);
			foreach (Object x in gos.Concat<Object>(comps).Append(o)) x.m_Destroyed = true;
		}
		static void Collect(GameObject g, List<GameObject> list) { list.Add(g); foreach (Transform c in g.m_T.m_Children) Collect(c.m_GO, list); }

		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e)
		{
			if (e == null) throw new NullReferenceException("routine is null");
			if (!b.m_GO.activeInHierarchy || b.m_Dying)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = b, m_Root = e };
			c.m_Stack.Push(e);
			s_Routines.Add(c);
			Resume(c);
			return c;
		}
		internal static void StopRoutines(Behaviour b, IEnumerator e)
		{
			foreach (Coroutine c in s_Routines) if (ReferenceEquals(c.m_Owner, b) && (e == null || c.m_Root == e)) c.m_Done = true;
		}
		// Runs until the next yield: nested IEnumerators run inside; null/numbers wait a frame, WaitForSeconds scaled time,
		// a Coroutine or AsyncOperation until it is done, WaitForEndOfFrame until after LateUpdate.
		static void Resume(Coroutine c)
		{
			try
			{
				while (!c.m_Done)
				{
					IEnumerator e = c.m_Stack.Peek();
					if (!e.MoveNext()) { c.m_Stack.Pop(); c.m_Done = c.m_Stack.Count == 0; continue; }
					object w = e.Current;
					if (w is IEnumerator n) { c.m_Stack.Push(n); continue; }
					if (w is Coroutine k && k.m_Done) continue;
					c.m_Wait = w; c.m_Frame = Time.frameCount;
					if (w is WaitForSeconds s) c.m_Until = Time.s_Time + s.m_Seconds;
					return;
				}
			}
			catch (Exception x) { c.m_Done = true; Log?.Invoke("Exception in coroutine of " + c.m_Owner.GetType().Name + ": " + x); }
		}
		static void Routines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Routines.ToArray())
			{
				if (c.m_Done) continue;
				object w = c.m_Wait;
				bool ready = w is WaitForEndOfFrame ? endOfFrame : !endOfFrame && c.m_Frame < Time.frameCount &&
					(w is WaitForSeconds ? Time.s_Time >= c.m_Until : w is Coroutine k ? k.m_Done : !(w is AsyncOperation a) || a.isDone);
				if (ready) Resume(c);
			}
			s_Routines.RemoveAll(c => c.m_Done);
		}
	}
}
