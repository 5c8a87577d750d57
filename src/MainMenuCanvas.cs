/*
 * Runs the main menu: it hides itself on Awake until shown through the static SetActive, trims
 * platform- and build-specific controls in Start, and redraws the sign-in, achievement and server
 * news state every frame in Update. Button handlers route to the campaign or intro, toggle the
 * options and credits panels, and call social, ad, data and network helpers, several of them test
 * actions kept on the debug panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCanvas : MonoBehaviour 
{
	public Text m_SocialText;
	public Button m_AchievementsButton;
	public Button m_AchievementsResetButton;
	public Button m_QuitButton;
	public GameObject m_DebugPanel;
	public GameObject m_OptionsPanel;
	public Text m_VersionText;
	public GameObject m_ServerInfoPanel;
	public Text m_ServerInfoText;
	public GameObject m_CreditsPanel;

	
	protected static MainMenuCanvas m_Instance = null;
	
	
	
	// Use this for initialization
	void Awake ()
	{
		m_Instance = this;
		
		SetActive(false);
	}

	// Use this for initialization
	void Start() 
	{
		// Mobile builds lose the quit button.
		if(m_QuitButton && Application.isMobilePlatform)
		{
			Destroy(m_QuitButton.gameObject);
		}
		
		// The debug panel and its test buttons exist only in debug builds.
		if(m_DebugPanel && !Debug.isDebugBuild)
		{
			Destroy(m_DebugPanel);
		}
		
		if(m_OptionsPanel)
		{
			m_OptionsPanel.SetActive(false);
		}
		
		if(m_CreditsPanel)
		{
			m_CreditsPanel.SetActive(false);
		}
		
		if(m_VersionText)
		{
			m_VersionText.text = Application.version;
		}
		
		UpdateControlsToData();
	}

	// Update is called once per frame
	void Update () 
	{
		// Polled every frame so the sign-in name, achievement buttons and server news follow
		// changes made elsewhere.
		UpdateControlsToData();
	}
	
	public static void SetActive(bool bActive)
	{
		if(m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}
	
	public void ClickedCampaignBtn()
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		// Until this prologue check passes (campaign 1, other arguments 0) the campaign button
		// plays the intro scene instead of opening level select.
		if(persistentData.CampaignLevelIsComplete(1, 0, 0))
		{
			FrontendManager.TransitionToScreen(FrontendManager.FEScreen.LevelSelect);
		}
		else
		{
			FrontendManager.SwitchToLevel(GlobalDefines.INTRO_SCENE_NAME, false);
		}
	}
	
	public void ClickedOptionsBtn()
	{
		if(m_OptionsPanel)
		{
			if(m_OptionsPanel.activeSelf)
			{
				m_OptionsPanel.SetActive(false);
				
				// Options are saved when the panel is closed, not on each change.
				PersistentDataManager.Save();
			}
			else
			{
				m_OptionsPanel.SetActive(true);
			}
		}
	}
	
	public void ClickedQuitBtn()
	{
		Application.Quit();
	}

	public void ClickedSocialAchievementsBtn()
	{
		SocialManager.ShowAchievementDashboard();
	}
	
	public void ClickedSocialResetAchievementsBtn()
	{
		SocialManager.ResetAllAchievements();
	}
	
	public void ClickedShowAdButton()
	{
		AdManager.ShowAd(null);
	}
	
	public void ClickedShowAdRewardButton()
	{
		AdManager.ShowRewardedAd(null);
	}
	
	public void ClickedResetDataButton()
	{
		PersistentDataManager.Reset();
	}
	
	public void ClickedTestNotificationButton()
	{
		SocialManager.UnlockAchievementCampaignLevelComplete(1, 1);
	}
	
	public void ClickedTestComms()
	{
		GameSparksManager.CommsRequestSectorData();
	}
	
	public void ClickedUnlockEverything()
	{
		PersistentDataManager.GetData().UnlockEverything();
		
		PersistentDataManager.Save();
	}
	
	public void ClickedCreditsButton()
	{
		if(!m_CreditsPanel.activeSelf)
		{
			m_CreditsPanel.SetActive(true);
		}
		else
		{
			m_CreditsPanel.SetActive(false);
		}
	}
	
	protected void UpdateControlsToData()
	{
		if(m_SocialText)
		{
			if(SocialManager.IsSignedIn())
			{
			    m_SocialText.text = SocialManager.GetPlayerName();
			}
			else
			{
				m_SocialText.text = "Not logged in";
			}
		}
		
		if(m_AchievementsButton)
		{
			// Achievement buttons are clickable only while signed in.
			m_AchievementsButton.interactable = SocialManager.IsSignedIn();
		}
		
		if(m_AchievementsResetButton)
		{
			m_AchievementsResetButton.interactable = SocialManager.IsSignedIn();
		}

		if(m_ServerInfoPanel)
		{
			CommsManager.ServerInfoData serverInfoData = CommsManager.GetServerInfoData();

			// The panel counts as valid only when server data exists and its news text is
			// non-empty.
			bool infoDataValid = serverInfoData != null && !string.IsNullOrEmpty(serverInfoData.newsString);

			// SetActive is called only when the state differs, which avoids re-toggling the panel
			// every frame.
			if(m_ServerInfoPanel.activeSelf != infoDataValid)
			{
				m_ServerInfoPanel.SetActive(infoDataValid);
			}

			if(infoDataValid && m_ServerInfoText)
			{
				NewsFeedTicker serverInfoTicker = m_ServerInfoText.GetComponent<NewsFeedTicker>();

				if(serverInfoTicker)
				{
					// The text is passed to the ticker again every frame while the news is valid.
					serverInfoTicker.SetText(serverInfoData.newsString);
				}
			}
		}
	}
}
