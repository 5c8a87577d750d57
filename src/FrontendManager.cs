using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the Frontend scene: shows one screen at a time and starts the other scenes. Single
/// instance, reached through m_Instance. SwitchToLevel needs no instance, so the Intro scene can
/// use it too.
/// </summary>
public class FrontendManager : MonoBehaviour
{
	public enum FEScreen
	{
		MainMenu,
		LevelSelect,
		EngineeringBay,
	}

	/// <summary>
	/// The screens, each the root object of its canvas. One is active at a time.
	/// </summary>
	public GameObject m_MainMenu;
	public GameObject m_LevelSelect;
	public GameObject m_EngineeringBay;
	public GameObject m_BattleReport;
	/// <summary>
	/// Looked up by name: structure and station ability type names, and "Endless".
	/// </summary>
	public Sprite[] m_Icons;
	public AudioSource m_UnlockSound;
	public LoadingScreen m_LoadingScreenPrefab = null;

	protected static FrontendManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	/// <summary>
	/// Runs after every canvas has hidden itself in Awake. A level that just ended left its
	/// rewards pending, so the battle report comes first; otherwise the main menu.
	/// </summary>
	void Start()
	{
		if(m_LoadingScreenPrefab != null)
		{
			Instantiate(m_LoadingScreenPrefab);
		}

		SocialManager.Init();
		NotificationManager.Init();
		GlobalMusicManager.SwitchToFrontendMusic();

		if(GlobalDefines.DEBUG_FORCE_BATTLE_REPORT || RewardsPending())
		{
			ShowScreen(m_BattleReport);
			NavigationCanvas.SetNavBarActive(true);
		}
		else
		{
			TransitionToScreen(FEScreen.MainMenu);
		}
	}

	protected static bool RewardsPending()
	{
		int campaign, level, crystals, percent, kills, seconds, bucks, bonus, gems;
		bool bSuccess;
		GameMode mode;
		Difficulty difficulty;
		return PersistentDataManager.GetData().RewardsGet(out campaign, out level, out bSuccess, out mode, out difficulty, out crystals, out percent, out kills, out seconds, out bucks, out bonus, out gems);
	}

	protected void ShowScreen(GameObject screen)
	{
		foreach(GameObject obj in new GameObject[] { m_MainMenu, m_LevelSelect, m_EngineeringBay, m_BattleReport })
		{
			if(obj)
			{
				obj.SetActive(obj == screen);
			}
		}
	}

	/// <summary>
	/// The navigation bar is hidden on the main menu only. Level select also hands out the daily
	/// quests that are due.
	/// </summary>
	public static void TransitionToScreen(FEScreen screen)
	{
		if(m_Instance)
		{
			m_Instance.ShowScreen(screen == FEScreen.MainMenu ? m_Instance.m_MainMenu : (screen == FEScreen.LevelSelect ? m_Instance.m_LevelSelect : m_Instance.m_EngineeringBay));
			NavigationCanvas.SetNavBarActive(screen != FEScreen.MainMenu);

			if(screen == FEScreen.LevelSelect)
			{
				DailyQuestCanvas.CheckForNewQuests();
			}
		}
	}

	public static void SwitchToLevel(string sceneName, bool bShowLoadingScreen)
	{
		if(bShowLoadingScreen)
		{
			LoadingScreen.AsyncLevelLoad(sceneName);
		}
		else
		{
			SceneManager.LoadScene(sceneName);
		}
	}

	/// <summary>
	/// Returns null when no icon has that name.
	/// </summary>
	public static Sprite GetIcon(string name)
	{
		if(m_Instance && m_Instance.m_Icons != null)
		{
			foreach(Sprite icon in m_Instance.m_Icons)
			{
				if(icon && icon.name == name)
				{
					return icon;
				}
			}
		}
		return null;
	}

	public static void PlayNewUnlockSound()
	{
		if(m_Instance && m_Instance.m_UnlockSound)
		{
			m_Instance.m_UnlockSound.Play();
		}
	}
}
