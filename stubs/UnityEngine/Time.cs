// Stand-in for the Unity engine's Time: scaled and unscaled frame time, fixed step; advanced by EngineHost.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_FixedTime, s_Unscaled;
		internal static float s_Dt;
		internal static bool s_InFixed;
		static float s_Scale = 1f;
		public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
		public static float fixedTime => (float)s_FixedTime;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Dt;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime => (float)s_Unscaled;
		/// <summary>
		/// Moves only with host steps here; Unity reads the real clock on each call.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_Unscaled;
		public static float timeScale { get => s_Scale; set => s_Scale = value < 0 ? 0 : value; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		internal static void Reset()
		{
			s_Time = s_FixedTime = s_Unscaled = 0; s_Dt = unscaledDeltaTime = 0; s_InFixed = false;
			s_Scale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
		}
	}
}
