/*
 * Runs the shared navigation bar: it shows bucks and gems, the engineering bay badge, and the
 * timed-reward and daily-quest buttons, all read from PersistentData on enable and whenever
 * another screen calls the static Refresh. Each click handler closes the other overlays before
 * opening its own screen, and moves the active marker to the pressed button. A static instance set
 * in Awake serves the static helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationCanvas : MonoBehaviour 
{
	public GameObject m_TimedRewardBadge;
	public GameObject m_TimedRewardButton;
	public GameObject m_DailyQuestButton;
	public GameObject m_ShopButton;
	public GameObject m_StarMapButton;
	public GameObject m_EngineeringButton;
	public GameObject m_NavPanel;
	public Text m_BucksAmountText;
	public Text m_GemsAmountText;
	public GameObject m_ActiveMarker;
	
	protected static NavigationCanvas m_Instance = null;
	
	
	
	// Use this for initialization
	void Awake ()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start() 
	{
	
	}

	// Update is called once per frame
	void Update()
    {
    }
	
	void OnEnable()
	{
		SetControlsToData();
	}
	
	void OnDisable()
	{
	}
	
	public static void SetActive(bool bActive)
	{
		if(m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Unlike SetActive these static helpers assume the instance exists and its fields are
	/// assigned.
	/// </summary>
	public static void SetNavBarActive(bool bActive)
	{
		m_Instance.m_NavPanel.SetActive(bActive);
	}
	
	/// <summary>
	/// Overrides only the displayed figure; the next Refresh or enable writes the saved amount
	/// back.
	/// </summary>
	public static void ForceBucksAmount(int value)
	{
		m_Instance.m_BucksAmountText.text = value.ToString();
	}
	
	public static void ForceGemsAmount(int value)
	{
		m_Instance.m_GemsAmountText.text = value.ToString();
	}
	
	protected void SetActiveMarker(GameObject toObj)
	{
		Vector2 pos = toObj.GetComponent<RectTransform>().anchoredPosition;
		m_ActiveMarker.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y);
	}
	
	public void ClickedEngineeringBayBtn()
	{
		// Other overlays are closed first so only one of the shop, quests and timed reward panels
		// is open at a time.
		DailyQuestCanvas.SetActive(false);
		
		TimedRewardCanvas.SetActive(false);
		
		ShopManager.ShopClose();
		
		LevelSelectCanvas.SetActive(false);
		
		SetActiveMarker(m_EngineeringButton);

		FrontendManager.TransitionToScreen(FrontendManager.FEScreen.EngineeringBay);
	}
	
	public void ClickedShopBtn()
	{
		DailyQuestCanvas.SetActive(false);
		
		TimedRewardCanvas.SetActive(false);
		
		ShopManager.ShopOpen();
	}
	
	public void ClickedQuestsBtn()
	{
		ShopManager.ShopClose();
		
		TimedRewardCanvas.SetActive(false);
		
		DailyQuestCanvas.SetActive(true);
	}
	
	public void ClickedTimedRewardBtn()
	{
		ShopManager.ShopClose();
		
		DailyQuestCanvas.SetActive(false);
		
		TimedRewardCanvas.SetActive(true);
	}
	
	public void ClickedLevelSelectBtn()
	{
		ShopManager.ShopClose();
		
		EngineeringBayCanvas.SetActive(false);
		
		DailyQuestCanvas.SetActive(false);
		
		TimedRewardCanvas.SetActive(false);
		
		SetActiveMarker(m_StarMapButton);

		FrontendManager.TransitionToScreen(FrontendManager.FEScreen.LevelSelect);
	}
	
	public void ClickedBackBtn ()
	{
		ShopManager.ShopClose();
		
		EngineeringBayCanvas.SetActive(false);

		DailyQuestCanvas.SetActive(false);
		
		TimedRewardCanvas.SetActive(false);

		LevelSelectCanvas.SetActive(false);

		FrontendManager.TransitionToScreen(FrontendManager.FEScreen.MainMenu);
	}
	
	public static void Refresh()
	{
		if(m_Instance)
		{
			m_Instance.SetControlsToData();
		}
	}
	
	protected void SetControlsToData()
	{
		PersistentData persistentData = PersistentDataManager.GetData();

		// The badge is optional and found by path; without it the count is skipped.
		Transform numNewBadgeTransform = transform.Find("Panel/EngineeringBayBadge");
		
		if(numNewBadgeTransform != null)
		{
			Text numNewBadgeComponent = numNewBadgeTransform.GetComponentInChildren<Text>();
			
			if(numNewBadgeComponent != null)
			{
				// Counts both kinds of items that can be bought, e.g. 2 structures and 1 ability
				// show "3", while 0 or less hides the badge.
				int newItems = persistentData.StructureGetNumPurchasable() + persistentData.StationAbilityGetNumPurchasable();
				
				if(newItems <= 0)
				{
					numNewBadgeTransform.gameObject.SetActive(false);
				}
				else
				{
					numNewBadgeTransform.gameObject.SetActive(true);
					
					numNewBadgeComponent.text = newItems.ToString();
				}
			}
		}
        
		if(m_TimedRewardBadge)
		{

		    m_TimedRewardBadge.SetActive(TimedRewardManager.IsRewardReadyToClaim());
		}

		// Unlike the badge, these two buttons are required to be assigned.
		m_TimedRewardButton.SetActive(TimedRewardManager.IsRewardActive());

		m_DailyQuestButton.SetActive(persistentData.DailyQuestSystemIsActive());
		
		// Both texts must be assigned for either to update.
		if(m_BucksAmountText != null && m_GemsAmountText != null)
		{
			m_BucksAmountText.text = persistentData.SpaceBucksGet().ToString();
			m_GemsAmountText.text = persistentData.SpaceGemsGet().ToString();
		}
	}
}
