// Stand-in for the Unity engine's Resources: the only assets are the host's prefabs, found by their name as path.
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => EngineHost.s_Objects.FirstOrDefault(g => g.m_Prefab && g.name == path);
	}
}
