// Stand-in for the Unity engine's Input: one pointer (mouse button 0) set by the host; no touches, keys or axes.
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool s_Down, s_Pressed, s_Released, s_DownNow, s_UpNow;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
		public static float GetAxis(string axisName) => 0f;
		public static bool GetMouseButton(int button) => button == 0 && (s_Down || s_DownNow);
		public static bool GetMouseButtonDown(int button) => button == 0 && s_DownNow;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_UpNow;

		internal static void Set(Vector3 pos, bool down)
		{
			mousePosition = pos;
			if (down != s_Down) { if (down) s_Pressed = true; else s_Released = true; }
			s_Down = down;
		}
		// A press or release seen between two frames shows in the next frame only.
		internal static void NextFrame() { s_DownNow = s_Pressed; s_UpNow = s_Released; s_Pressed = s_Released = false; }
		internal static void Reset() { s_Down = s_Pressed = s_Released = s_DownNow = s_UpNow = false; mousePosition = Vector3.zero; }
	}
}
