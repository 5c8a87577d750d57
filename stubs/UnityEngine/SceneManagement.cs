// Stand-in for the Unity engine's scene loading: the host builds each scene (EngineHost.SceneBuilder).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = EngineHost.s_Scene };
		public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(EngineHost.SceneNames[sceneBuildIndex]);
		// Loads at the end of a frame once allowSceneActivation is true (progress waits at 0.9 until then).
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { m_Scene = sceneName };
			EngineHost.s_Loads.Add(op);
			return op;
		}
	}
}
