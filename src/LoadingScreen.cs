using UnityEngine;
using UnityEngine.SceneManagement;

// Covers the screen while a scene loads. A scene instantiates the prefab when it starts: it shows
// for m_ShowTime and then hides. AsyncLevelLoad shows it again and keeps it over the scene switch
// until the new scene is loaded.
public class LoadingScreen : MonoBehaviour
{
	// what is shown (the screen's canvas); the object itself stays active to run the load
	public GameObject m_Screen = null;
	// seconds the screen stays up after a scene has started
	public float m_ShowTime = 0.5f;

	protected float m_ShowTimer = 0.0f;
	protected bool m_bLoading = false;
	protected AsyncOperation m_LoadOperation = null;

	protected static LoadingScreen m_Instance = null;

	void Awake()
	{
		m_Instance = this;
		Show(true);
		m_ShowTimer = m_ShowTime;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	void Update()
	{
		if (m_bLoading)
		{
			// the new scene is in: it brings its own loading screen
			if (m_LoadOperation == null || m_LoadOperation.isDone)
			{
				Destroy(gameObject);
			}
		}
		else if (m_ShowTimer > 0.0f)
		{
			// real time, the level may start paused by a dialog
			m_ShowTimer -= Time.unscaledDeltaTime;
			if (m_ShowTimer <= 0.0f)
			{
				Show(false);
			}
		}
	}

	protected void Show(bool bShow)
	{
		if (m_Screen)
		{
			m_Screen.SetActive(bShow);
		}
	}

	public static void AsyncLevelLoad(string sceneName)
	{
		if (m_Instance)
		{
			m_Instance.Show(true);
			m_Instance.m_bLoading = true;
			DontDestroyOnLoad(m_Instance.gameObject);
			m_Instance.m_LoadOperation = SceneManager.LoadSceneAsync(sceneName);
		}
		else
		{
			// no screen in this scene: load without one
			SceneManager.LoadSceneAsync(sceneName);
		}
	}
}
