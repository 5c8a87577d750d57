using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the Intro scene: shows the pages IntroStoryText1 to 3 one after another, then starts the
/// prologue (campaign 1, level 0) the way level select starts a campaign level. A page advances
/// on the next button, or on any click when no button is assigned.
/// </summary>
public class IntroManager : MonoBehaviour
{
	private const int NUM_PAGES = 3;

	public Text m_StoryText;
	public Button m_NextButton;
	public LoadingScreen m_LoadingScreenPrefab = null;

	protected int m_Page = 0;

	void Start()
	{
		if(m_LoadingScreenPrefab != null)
		{
			Instantiate(m_LoadingScreenPrefab);
		}

		if(m_NextButton)
		{
			m_NextButton.onClick.AddListener(NextPage);
		}

		NextPage();
	}

	void Update()
	{
		if(!m_NextButton && Input.GetMouseButtonDown(0))
		{
			NextPage();
		}
	}

	/// <summary>
	/// Past the last page the prologue starts once; later calls do nothing.
	/// </summary>
	public void NextPage()
	{
		m_Page++;
		if(m_Page <= NUM_PAGES)
		{
			m_StoryText.text = TextDataManager.GetText("IntroStoryText" + m_Page);
		}
		else if(m_Page == NUM_PAGES + 1)
		{
			PersistentData data = PersistentDataManager.GetData();
			data.SelectedGameModeSet(GameMode.Campaign);
			data.SelectedLevelSet(0);

			LevelDefinitionManager.SetLevel(1, 0, GameMode.Campaign);

			LevelSelectCanvas.LoadGameLevel();
		}
	}
}
