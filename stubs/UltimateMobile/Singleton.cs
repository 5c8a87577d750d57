// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton: a MonoBehaviour made on first use and kept across scene loads.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;

		public static T instance
		{
			get
			{
				if (!s_Instance)
				{
					s_Instance = Object.FindObjectOfType<T>();
					if (!s_Instance)
					{
						s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
						Object.DontDestroyOnLoad(s_Instance.gameObject);
					}
				}
				return s_Instance;
			}
		}
	}
}
