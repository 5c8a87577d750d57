// Stand-in for the Unity engine's Input: one pointer (mouse button 0) and the mouse wheel set by the host; no touches, keys or other axes.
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
		static float s_Scroll, s_ScrollNow;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? s_ScrollNow : 0f;
		public static bool GetMouseButton(int button) => button == 0 && (s_Down || s_DownNow);
		public static bool GetMouseButtonDown(int button) => button == 0 && s_DownNow;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_UpNow;

		internal static void Set(Vector3 pos, bool down)
		{
			mousePosition = pos;
			if (down != s_Down) { if (down) s_Pressed = true; else s_Released = true; }
			s_Down = down;
		}
		internal static void Scroll(float delta) => s_Scroll += delta;
		// A press, release or wheel turn seen between two frames shows in the next frame only.
		internal static void NextFrame() { s_DownNow = s_Pressed; s_UpNow = s_Released; s_Pressed = s_Released = false; s_ScrollNow = s_Scroll; s_Scroll = 0f; }
		internal static void Reset() { s_Down = s_Pressed = s_Released = s_DownNow = s_UpNow = false; s_Scroll = s_ScrollNow = 0f; mousePosition = Vector3.zero; }
	}
}
