/*
 * Drives the level-select screen from the player's saved selection: click handlers write the
 * chosen mode, level and difficulty into PersistentData, then SetControlsToData redraws every
 * button, marker and panel from that data. Starting a level runs unlock, required-structure and
 * purchase checks in turn, and opens the requirement or buy panel when one fails. Purchase and ad
 * flows call back into private handlers that save, close their panel and redraw. A static instance
 * set in Awake lets other screens show, hide or refresh this canvas without holding a reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectCanvas : MonoBehaviour 
{
	public Image[] m_DifficultyProgressImage;
	public GameObject m_RewardPanel;
	public GameObject m_PlayButton;
	public GameObject m_BuyButton;
	public GameObject m_EndlessModePanel;
	public GameObject m_LevelDetailsPanel;
	public GameObject m_LevelSelectContentView;
	public GameObject m_BuyLevelPanel;
	public GameObject m_LevelRequirementPanel;
	public GameObject m_ProtectButton;
	public GameObject m_LockedDifficultyPanel;
	public GameObject m_PrologueButton;
	public GameObject m_IntroButton;
	public GameObject m_DifficultyPanelButton;
	public GameObject m_DifficultyPanel;
	public GameObject m_OnlineGamePanel;
	public GameObject m_ActiveMarker;
	public Image m_LevelRewardIcon;
	public Text m_LevelRewardName;
	public Text m_WatchRewardAdButtonText;
	
	/// <summary>
	/// Indexed by casting Difficulty values to int, so the four Difficulty values used here must
	/// each map to an index from 0 to 3.
	/// </summary>
	protected Button[] m_DifficultyButton = new Button[4];
	
	/// <summary>
	/// Set in Awake; the static SetActive and Refresh do nothing until it is set.
	/// </summary>
	protected static LevelSelectCanvas m_Instance = null;
	
	
	
	// Use this for initialization
	void Awake ()
	{
		// Registered before the GameObject is deactivated below, so the static helpers can still
		// reach this inactive instance to show it later.
		m_Instance = this;
		
		if(m_DifficultyPanel)
		{
			// Looked up once by child name; a renamed child makes Find return null and
			// GetComponent throw here.
			m_DifficultyButton[(int)Difficulty.Easy] = m_DifficultyPanel.transform.Find("EasyDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Normal] = m_DifficultyPanel.transform.Find("NormalDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Hard] = m_DifficultyPanel.transform.Find("HardDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Psycho] = m_DifficultyPanel.transform.Find("PsychoDifficultyButton").GetComponent<Button>();
			
			m_DifficultyPanel.SetActive(false);
		}
		
		if(m_WatchRewardAdButtonText)
		{
			m_WatchRewardAdButtonText.text = "Earn <color=#B9FB3CFF>" + GlobalDefines.ADS_WATCH_BUCKS_REWARD + "</color> Bucks!";
		}
		
		if(m_PlayButton)
		{
			m_PlayButton.SetActive(false);
		}
		
		if(m_BuyButton)
		{
			m_BuyButton.SetActive(false);
		}
		
		if(m_RewardPanel)
		{
			m_RewardPanel.SetActive(false);
		}
		
		if(m_LevelDetailsPanel)
		{
			m_LevelDetailsPanel.SetActive(false);
		}
		
		if(m_EndlessModePanel)
		{
			m_EndlessModePanel.SetActive(false);
		}
		
		// The canvas starts hidden, and Start and OnEnable only run once something calls the
		// static SetActive(true).
		SetActive(false);
	}
	
	// Use this for initialization
	void Start() 
	{
		// The prologue and intro shortcuts are kept only in debug builds.
		if(!Debug.isDebugBuild)
		{
			if(m_PrologueButton)
			{
				Destroy(m_PrologueButton);
			}
			
			if(m_IntroButton)
			{
				Destroy(m_IntroButton);
			}
		}
		
		// Initialize some things
		m_BuyLevelPanel.SetActive(false);
		m_LevelRequirementPanel.SetActive(false);
		m_OnlineGamePanel.SetActive(false);
		m_LockedDifficultyPanel.SetActive(false);
		
		// OnEnable also calls this; calling it again here means the panels hidden just above are
		// set back to match the data.
		SetControlsToData();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnEnable()
	{
		// Redraws each time the screen is shown, because selection and purchase state may have
		// changed while it was hidden.
		SetControlsToData();
		
		DailyQuestCanvas.CheckForCompletedOrUpdatedQuests();
	}
	
	void OnDisable()
	{
	}
	
	public static void SetActive(bool bActive)
	{
		// Safe to call before Awake or after destruction; it simply has no effect then.
		if(m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}
	
	protected void SetActiveMarker(GameObject toObj)
	{
		// Copies the anchored position, so the marker lines up only when it and the target share
		// the same parent and anchors.
		Vector2 pos = toObj.GetComponent<RectTransform>().anchoredPosition;
		m_ActiveMarker.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y);
	}
	
	public void ClickedLevelStartBtn()
	{	
		PersistentData persistentData = PersistentDataManager.GetData();
		
		int selLevel = persistentData.SelectedLevelGet();
		int selCampaign = persistentData.SelectedCampaignGet();
		GameMode selGameMode = persistentData.SelectedGameModeGet();
		
		// Endless and Protect use the same maps; the toggle on the Protect button decides which of
		// the two is stored before loading.
		if(selGameMode == GameMode.Endless ||  selGameMode == GameMode.Protect)
		{
			if(persistentData.EndlessMapIsUnlocked(selLevel))
			{
				if(m_ProtectButton)
				{
					selGameMode = m_ProtectButton.GetComponent<Toggle>().isOn ? GameMode.Protect : GameMode.Endless;
					
					persistentData.SelectedGameModeSet(selGameMode);
					
					LevelDefinitionManager.SetLevel(selCampaign, selLevel, selGameMode);
					
					LoadGameLevel();
				}
			}
		}
		else
		{
			// A campaign level starts only if every required structure is purchased and the level
			// is unlocked at the selected difficulty; an unpurchased but unlocked level opens the
			// buy panel instead, and a level that is still locked does nothing.
			bool requirementsMet = true;
			
			StructureType[] requiredStructures = CampaignData.GetRequiredStructuresForLevel(selCampaign, selLevel);
			if(requiredStructures != null)
			{
				for(int index = 0; index < requiredStructures.Length; index++)
				{
					if(!persistentData.StructureIsPurchased(requiredStructures[index]))
					{
						requirementsMet = false;
						// One missing structure is enough; the panel opened below lists the whole
						// required set.
						break;
					}
				}
			}
			
			if(requirementsMet)
			{
				if(persistentData.CampaignLevelIsUnlocked(selCampaign, (int)persistentData.SelectedDifficultyGet(), selLevel))
				{
					// The level definition is set before the purchase check so that a successful
					// buy from the panel can load it straight away.
					LevelDefinitionManager.SetLevel(selCampaign, selLevel, selGameMode);
					
					if(persistentData.CampaignLevelIsPurchased(selCampaign, selLevel))
					{
						LoadGameLevel();
					}
					else
					{
						BuyLevelPanelOpen();
					}
				}
			}
			else
			{
				LevelRequirementsPanelOpen(requiredStructures);
			}
		}
	}
	
	public void ClickedCampaignLevelStartBtn(int level)
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		persistentData.SelectedGameModeSet(GameMode.Campaign);
		persistentData.SelectedLevelSet(level);
		
		// Hardcoded for first campaign here since it's just for prologue / tutorial and unlocks happen all over the place
		if(level == 0)
		{
			// Level 0 loads at once; any other level is only selected, and the redraw below shows
			// its details panel with the play or buy button.
			LevelDefinitionManager.SetLevel(1, 0, GameMode.Campaign);
			
			LoadGameLevel();
		}
		
		SetControlsToData();
	}
	
	public void ClickedIntroButton()
	{
		FrontendManager.SwitchToLevel(GlobalDefines.INTRO_SCENE_NAME, false);
	}
	
	public void ClickedDifficultyPanelBtn()
	{
		if(m_DifficultyPanel.activeSelf)
		{
			m_DifficultyPanel.SetActive(false);
		}
		else
		{
			m_DifficultyPanel.SetActive(true);
		}
	}
	
	public void ClickedEndlessLevelStartBtn(int level)
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		persistentData.SelectedGameModeSet(GameMode.Endless);
		persistentData.SelectedLevelSet(level);
		
		SetControlsToData();
	}
	
	public void ClickedDifficultyLevelButton(int difficulty)
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		int selCampaign = persistentData.SelectedCampaignGet();
		
		// Difficulties up to Normal are always open; a higher one opens only once the difficulty
		// with the value one below it is complete in this campaign, e.g. Hard needs the value Hard
		// - 1 complete.
		bool unlocked = difficulty <= (int)Difficulty.Normal || persistentData.CampaignDifficultyIsComplete(selCampaign, (difficulty - 1));
		
		if(unlocked)
		{
			persistentData.SelectedDifficultySet((Difficulty)difficulty);
			
			if(persistentData.SelectedGameModeGet() == GameMode.Campaign)
			{
				// Clamp selected level to last unlocked one
				int lastFoundUnlocked = 0;
				
				// Walks levels from 0 upwards and stops at the first locked one, so the selection
				// is the last level in the unbroken unlocked run, e.g. 0, 1 and 2 unlocked and 3
				// locked selects 2; if level 0 is locked it stays 0.
				for(int index = 0; index <= GlobalDefines.CAMPAIGN_NUM_LEVELS; index++)
				{
					if(persistentData.CampaignLevelIsUnlocked(selCampaign, difficulty, index))
					{
						lastFoundUnlocked = index;
					}
					else
					{
						break;
					}
				}
				
				persistentData.SelectedLevelSet(lastFoundUnlocked);
			}
			
			SetControlsToData();
		}
		else
		{
			m_LockedDifficultyPanel.SetActive(true);
		}
	}
	
	public void ClickedWatchAdBtn()
	{
		AdManager.ShowRewardedAd(OnAdManagerRewardAdShown);
	}

	public void ClickedOnlineGameBtn()
	{
		m_OnlineGamePanel.SetActive(true);
	}
	
	public void BuyLevelPanelClickedBucksBuyBtn()
	{
		// The price 800 here matches the price text written on the buy buttons in
		// SetControlsToData and BuyLevelPanelOpen, so these must be changed together.
		ShopManager.StartBucksSpendFlow(800, OnBucksPurchaseFlowFinished);
	}
	
	public void BuyLevelPanelClickedCampaignBuyBtn()
	{
		// Metrics event tracking
		MetricsManager.LevelSelectBuyCampaignClickedEvent(1);
		
		ShopManager.StartBuyCampaignFlow(OnCampaignPurchaseFlowFinished);
	}
	
	public void BuyLevelPanelClickedCancelBtn()
	{
		if(m_BuyLevelPanel)
		{
			m_BuyLevelPanel.SetActive(false);
		}
	}
	
	public void LevelRequirementPanelClickedOKBtn()
	{
		m_LevelRequirementPanel.SetActive(false);
	}
	
	public void LockedDifficultyPanelClickedOKBtn()
	{
		m_LockedDifficultyPanel.SetActive(false);
	}
	
	public static void Refresh()
	{	
		if(m_Instance)
		{
			m_Instance.SetControlsToData();	
		}
	}
	
	private void OnBucksPurchaseFlowFinished(bool bSuccess)
	{
		if(bSuccess)
		{
			PersistentData persistentData = PersistentDataManager.GetData();
			
			// Marks the currently selected level purchased, which is the level
			// ClickedLevelStartBtn was about to start when it opened the buy panel.
			persistentData.CampaignLevelSetPurchased(persistentData.SelectedCampaignGet(), persistentData.SelectedLevelGet());
			
			// Saved before the redraw so the purchase survives even if the player leaves right
			// away.
			PersistentDataManager.Save();
			
			// Metrics event tracking
			MetricsManager.LevelSelectLevelBucksPurchase(persistentData.SelectedCampaignGet(), persistentData.SelectedLevelGet());
			
			if(m_BuyLevelPanel)
			{
				m_BuyLevelPanel.SetActive(false);
			}
			
			SetControlsToData();
		}
	}
	
	/// <summary>
	/// Records nothing itself; it only closes the panel and redraws from whatever the persistent
	/// data now holds.
	/// </summary>
	private void OnCampaignPurchaseFlowFinished(bool bSuccess)
	{
		if(bSuccess)
		{
			if(m_BuyLevelPanel)
			{
				m_BuyLevelPanel.SetActive(false);
			}
			
			SetControlsToData();
		}
	}
	
	private void OnAdManagerRewardAdShown(bool bSuccess)
	{
		if(bSuccess)
		{
			Debug.Log("Adding Ad Reward");
			
			// The amount matches the figure shown on the ad button text set in Awake.
			PersistentDataManager.GetData().SpaceBucksAdd(GlobalDefines.ADS_WATCH_BUCKS_REWARD);
			
			PersistentDataManager.Save();
			
			// The bucks total lives on the navigation bar, so that canvas is the one refreshed.
			NavigationCanvas.Refresh();
		}
	}
	
	/// <summary>
	/// Rebuilds the whole screen from PersistentData: level and endless buttons, difficulty
	/// buttons, the details panel for the selected level, then the navigation bar. Buttons are
	/// found by name, e.g. "Level3Button", "Level3_unlocked", "Endless2Button"; names with no
	/// matching child are skipped.
	/// </summary>
	protected void SetControlsToData()
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		int selLevel = persistentData.SelectedLevelGet();
		int selCampaign = persistentData.SelectedCampaignGet();
		GameMode selGameMode = persistentData.SelectedGameModeGet();
		int selDifficulty = (int)persistentData.SelectedDifficultyGet();
		
		// Campaign buttons are numbered from 1; level 0 has no button here.
		for(int index = 1; index <= GlobalDefines.CAMPAIGN_NUM_LEVELS; index++)
		{
			Transform levelButton = m_LevelSelectContentView.transform.Find("Level" + index + "Button");
			
			if(levelButton)
			{
				// The debug flag shows every level button whatever the saved progress.
				bool bActive = (GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || persistentData.CampaignLevelIsAvailable(selCampaign, selDifficulty, index));
				
				levelButton.gameObject.SetActive(bActive);
			}
			
			Transform levelUnlockedButton = m_LevelSelectContentView.transform.Find("Level" + index + "_unlocked");
			
			if(levelUnlockedButton)
			{
				levelUnlockedButton.gameObject.SetActive(persistentData.CampaignLevelIsPurchased(selCampaign, index));
			}
		}
		
		for(int index = 1; index <= GlobalDefines.ENDLESS_NUM_LEVELS; index++)
		{
			Transform endlessButton = m_LevelSelectContentView.transform.Find("Endless" + index + "Button");
			
			if(endlessButton)
			{
				endlessButton.gameObject.SetActive(GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || persistentData.EndlessMapIsUnlocked(index));
			}
			
			endlessButton = m_LevelSelectContentView.transform.Find("Endless" + index + "Button/bestPercent/Text");
			
			if(endlessButton)
			{
				// Shows the best mining percent at the selected difficulty, e.g. 75 gives "Best"
				// over a large "75" followed by "%".
				endlessButton.GetComponent<Text>().text = "Best\n<size=20>" + persistentData.EndlessMapGetBestMiningPercent(index, (int)persistentData.SelectedDifficultyGet()) + "</size>%";
			}
			
			// The endless "_unlocked" markers are only updated when the selected campaign is
			// purchased; otherwise they keep their previous state.
			if(persistentData.CampaignIsPurchased(selCampaign))
			{
				Transform endlessUnlockedButton = m_LevelSelectContentView.transform.Find("Endless" + index + "_unlocked");
				
				if(endlessUnlockedButton)
				{
					endlessUnlockedButton.gameObject.SetActive(GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || persistentData.CampaignLevelIsPurchased(selCampaign, index));
				}
			}
		}
		
		for(int index = 0; index < 4; index++)
		{
			// The same unlock rule as ClickedDifficultyLevelButton, so the lock overlays match
			// what a click will allow.
			bool unlocked = index <= (int)Difficulty.Normal || persistentData.CampaignDifficultyIsComplete(selCampaign, (index - 1));
			
			if(m_DifficultyButton[index] != null)
			{
				GameObject selected = m_DifficultyButton[index].transform.Find("selected").gameObject;
				
				if(selected)
				{
					selected.SetActive(selDifficulty == index);
				}
				
				// Lastly, update the menu button
				if(m_DifficultyPanelButton)
				{
					// The label is the enum name of the selected difficulty, written once per
					// assigned button with the same text each time.
					m_DifficultyPanelButton.GetComponentInChildren<Text>().text = "Difficulty\n" + "<color=#77E8FFFF>" + ((Difficulty)selDifficulty) + "</color>";
				}
			}
			
			if(m_DifficultyProgressImage[index] != null)
			{
				// This branch reads the button at the same index, so an assigned progress image
				// needs its difficulty button to be found too.
				GameObject locked = m_DifficultyButton[index].transform.Find("locked").gameObject;
				
				// The stored progress is a percentage and fillAmount runs 0 to 1, e.g. 50 becomes
				// 0.5.
				m_DifficultyProgressImage[index].fillAmount = (persistentData.CampaignDifficultyGetProgressPercent(selCampaign, index) / 100.0f);
				
				if(unlocked)
				{
					if(locked)
					{
						locked.SetActive(false);
					}
				}
				else
				{
					if(locked)
					{
						locked.SetActive(true);
					}
				}
			}
		}
		
		if(m_LevelDetailsPanel)
		{
			// Level 0, the prologue, gets no details panel, so nothing inside this branch runs for
			// it.
			m_LevelDetailsPanel.SetActive(selLevel > 0);
			
			if(m_LevelDetailsPanel.activeSelf)
			{
				Text levelNameText = m_LevelDetailsPanel.transform.Find("titleBG/levelNameText").GetComponent<Text>();
				
				if(levelNameText)
				{
					levelNameText.text = TextDataManager.GetLevelNameText(selCampaign, selLevel, selGameMode);
				}
				
				Text levelDescText = m_LevelDetailsPanel.transform.Find("levelDescriptionText").GetComponent<Text>();
				
				if(levelDescText)
				{
					levelDescText.text = TextDataManager.GetLevelDescriptionText(selCampaign, selLevel, selGameMode);
				}
				
				// The play button and buy buttons
				if(persistentData.CampaignLevelIsPurchased(selCampaign, selLevel))
				{
					if(m_PlayButton)
					{
						m_PlayButton.SetActive(true);
					}
					
					if(m_BuyButton)
					{
						m_BuyButton.SetActive(false);
					}
					
					if(m_RewardPanel)
					{
						Sprite icon = null;
						string name = string.Empty;
						
						// The reward panel appears only when the level has a reward the player
						// does not own yet.
						if(GetAvailableRewardInfo(out icon, out name))
						{
							m_RewardPanel.SetActive(true);
							
							if(m_LevelRewardIcon && m_LevelRewardName)
							{
								m_LevelRewardIcon.sprite = icon;
								m_LevelRewardName.text = name;
							}
						}
						else
						{
							m_RewardPanel.SetActive(false);
						}
					}
				}
				else
				{
					if(m_PlayButton)
					{
						m_PlayButton.SetActive(false);
					}
					
					if(m_BuyButton)
					{
						m_BuyButton.SetActive(true);
						
						Text priceText = m_BuyButton.transform.Find("price").GetComponent<Text>();
						
						if(priceText)
						{
							// Unpurchased levels show the fixed 800 bucks price.
							priceText.text = 800.ToString();
						}
					}
					
					if(m_RewardPanel)
					{
						m_RewardPanel.SetActive(false);
					}
				}
				
				// Activate a marker on selected buttons
				Transform selectedButton = null;
				
				// Endless and Protect both mark the "Endless" button of the same number, since
				// they share maps.
				if(selGameMode == GameMode.Campaign)
				{
					selectedButton = m_LevelSelectContentView.transform.Find("Level" + selLevel + "Button");
				}
				else
				{
					selectedButton = m_LevelSelectContentView.transform.Find("Endless" + selLevel + "Button");
				}
				
				if(selectedButton)
				{
					SetActiveMarker(selectedButton.gameObject);
				}
				
				if(m_EndlessModePanel)
				{
					m_EndlessModePanel.SetActive(selGameMode == GameMode.Endless || selGameMode == GameMode.Protect);
					
					if(m_ProtectButton)
					{
						// The toggle is set from the stored mode, so ClickedLevelStartBtn reads
						// back the same mode unless the player changes it.
						m_ProtectButton.GetComponent<Toggle>().isOn = (selGameMode == GameMode.Protect);
					}
				}
			}
		}
		
		// Keeps the shared top bar's currency and badges in step after any change made here.
		NavigationCanvas.Refresh();
	}
	
	protected void BuyLevelPanelOpen()
	{
		if(m_BuyLevelPanel)
		{
			PersistentData persistentData = PersistentDataManager.GetData();
		
			m_BuyLevelPanel.SetActive(true);
			
			Text levelNameText = m_BuyLevelPanel.transform.Find("panelFrame/LevelNameText").GetComponent<Text>();
			
			if(levelNameText)
			{
				levelNameText.text = TextDataManager.GetLevelNameText(persistentData.SelectedCampaignGet(), persistentData.SelectedLevelGet(), persistentData.SelectedGameModeGet());
			}
			
			Text bucksBuyBtnText = m_BuyLevelPanel.transform.Find("panelFrame/BucksBuyBtn/BucksBuyTxt").GetComponent<Text>();
			
			if(bucksBuyBtnText)
			{
				bucksBuyBtnText.text = 800.ToString();
			}
		}
	}
	
	/// <summary>
	/// Lists every required structure by name, comma separated, but the icon shows only the first,
	/// so the array must hold at least one entry.
	/// </summary>
	protected void LevelRequirementsPanelOpen(StructureType[] requiredStructures)
	{
		if(m_LevelRequirementPanel)
		{
			m_LevelRequirementPanel.SetActive(true);
			
			Text missingItemTextField = m_LevelRequirementPanel.transform.Find("panelFrame/MissingItemText").GetComponent<Text>();
			
			if(missingItemTextField)
			{
				string missingItemString = string.Empty;
				
				for(int index = 0; index < requiredStructures.Length; index++)
				{
					if(index > 0)
					{
						missingItemString += ", ";
					}
					
					missingItemString += TextDataManager.GetStructureNameText(requiredStructures[index]);
				}
				
				missingItemTextField.text = missingItemString;
			}
			
			Image missingItemImageField = m_LevelRequirementPanel.transform.Find("panelFrame/MissingItemIcon").GetComponent<Image>();
			
			if(missingItemImageField)
			{
				missingItemImageField.sprite = FrontendManager.GetIcon("" + requiredStructures[0]);
			}
		}
	}
	
	/// <summary>
	/// Only campaign rewards are reported. A reward is checked as a structure, then a station
	/// ability, then an endless map, taking the first kind that is set, and it counts only if the
	/// player has not yet unlocked it.
	/// </summary>
	protected bool GetAvailableRewardInfo(out Sprite icon, out string name)
	{
		icon = null;
		name = null;
		
		PersistentData persistentData = PersistentDataManager.GetData();
		
		if(persistentData.SelectedGameModeGet() == GameMode.Campaign)
		{
			CampaignData.Reward reward = CampaignData.GetReward(persistentData.SelectedCampaignGet(), persistentData.SelectedLevelGet());
			
			if(reward != null)
			{
				if(reward.m_StructureUnlock != StructureType.Unknown)
				{
					if(!persistentData.StructureIsUnlocked(reward.m_StructureUnlock))
					{
						icon = FrontendManager.GetIcon("" + reward.m_StructureUnlock);
						name = TextDataManager.GetStructureNameText(reward.m_StructureUnlock);
					}
				}
				else if(reward.m_StationAbilityUnlock != StationAbilityType.Unknown)
				{
					if(!persistentData.StationAbilityIsUnlocked(reward.m_StationAbilityUnlock))
					{
						icon = FrontendManager.GetIcon("" + reward.m_StationAbilityUnlock);
						name = TextDataManager.GetStationAbilityNameText(reward.m_StationAbilityUnlock);
					}
				}
				else if(reward.m_EndlessLevelUnlock >= 0)
				{
					if(!persistentData.EndlessMapIsUnlocked(reward.m_EndlessLevelUnlock))
					{
						icon = FrontendManager.GetIcon("Endless");
						name = TextDataManager.GetLevelNameText(persistentData.SelectedCampaignGet(), reward.m_EndlessLevelUnlock, GameMode.Endless);
					}
				}
			}
		}
		
		// The name stays null unless one of the not-yet-unlocked branches ran, so an owned or
		// absent reward returns false.
		return (name != null);
	}
	
	/// <summary>
	/// Static so other code can start the selected level; the level definition must already be set,
	/// as both callers here do before calling it.
	/// </summary>
	public static void LoadGameLevel()
	{
		PersistentData persistentData = PersistentDataManager.GetData();
		
		MetricsManager.LevelStartEvent(persistentData.SelectedCampaignGet(), persistentData.SelectedLevelGet(), persistentData.SelectedDifficultyGet(), persistentData.SelectedGameModeGet());
		
		// Quest progress monitoring restarts for the new run before the scene switch.
		DailyQuestManager.ResetQuestProgressMonitor();
		
		FrontendManager.SwitchToLevel(GlobalDefines.LEVEL_SCENE_NAME, true);
	}
}
