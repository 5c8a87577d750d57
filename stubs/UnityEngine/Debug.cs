// Stand-in for the Unity engine's Debug log: everything goes to EngineHost.Log.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static void Log(object message) => EngineHost.Log?.Invoke(message == null ? "Null" : message.ToString());
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
	}
}
