/*
 * Builds and drives the in-game HUD for a single scene: the build bar, the context panel for
 * whatever friendly object is clicked, resource and station readouts, wave warnings, dialogs,
 * objectives and pause menus. Awake stores the instance in a static field, sets every panel's
 * starting visibility and creates one build button per structure prefab, and Start then applies
 * level rules such as hiding power and boost buttons in early campaign levels. Each frame Update
 * either drags a structure being placed or handles world clicks on pickups and friendlies, then
 * refreshes the readouts, the selected-object panel and the build bar. Button handlers are public
 * instance methods, and the static methods reach the stored instance so other systems can show or
 * hide UI without holding a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// Only one instance is expected per scene, because Awake overwrites the static instance and the
/// last one to wake is the one all static methods act on.
/// </summary>
public class GameUIManager : MonoBehaviour
{
	/// <summary>
	/// Structure prefabs offered on the build bar. Index i here matches m_BuildBarButtons[i] and
	/// m_BuildBarImage[i], and a button's index is read back from its name, so reordering one array
	/// means reordering the others.
	/// </summary>
	public GameObject[] m_BuildBarObjects;
	
	public GameObject m_UIArrowPrefab;
	public GameObject m_UIBarPrefab;
	public GameObject m_UIBarTimerPrefab;
	public GameObject m_UIBarResourcePrefab;
	public GameObject m_BuildBarButtonPrefab;
	/// <summary>
	/// Read at the same index as m_BuildBarObjects in InitBuildButtons, so it needs at least as
	/// many entries.
	/// </summary>
	public Sprite[] m_BuildBarImage;
	public GameObject m_BuildPanel;
	public GameObject m_SelectedObjectPanel;
	public GameObject m_SpaceStationPanel;
    public GameObject m_ShipyardPanel;
    public GameObject m_GameOverPanel;
	public GameObject m_VictoryPanel;
	public GameObject m_IncomingWavePanel;
	/// <summary>
	/// ShowIncomingWaveUI reads indices 0 to 4, so this array needs five sprites.
	/// </summary>
	public Sprite[] m_EnemyImage;
    public GameObject m_DialogPanel;
	public GameObject m_ObjectivePanel;
	public GameObject m_ObjectiveGoalPanel;
	public GameObject m_PauseMenuPanel;
    public GameObject m_ConfirmBoostPanel;
    public GameObject m_ConfirmBoostShieldPanel;
    public GameObject m_PlayerPanel;
	public GameObject m_VitalsPanel;
	public GameObject m_OutpostsVitalsPanel;
	public GameObject m_OutpostsPanel;
	public GameObject m_SystemPanel;
	public GameObject m_OptionsPanel;
	public GameObject m_DebugPanel;
    public GameObject m_SellMinersButton;
    public GameObject m_BoostEnergyButton;
	public GameObject m_BoostShieldButton;
	public GameObject m_MinerPowerButton;
	public GameObject m_ConstructPowerButton;
	public GameObject m_HelpGuidePanel;
	public GameObject m_PowerLinksUsedText;
	public GameObject m_StructureInfoPanel;
	public GameObject m_PrologueUI;
	/// <summary>
	/// Parent for the arrows and bars created by SpawnUIArrowObject and SpawnUIBar, so hiding it in
	/// TurnOffWorldUIObjects hides all of them together.
	/// </summary>
	public Transform m_SpawnedWorldUIParent;
	public Transform m_BuildPanelFrame;
    public UINumberDisplay m_PlayerCrystal;
    public ParticleSystem m_AlertPing;
    public Text m_ObjectiveGoalText;
    public Slider m_StationHealth;
    public Slider m_StationPower;
	public UINumberDisplay m_PlayerGems;
	public UINumberDisplay m_PlayerGems2;
	public Text m_FinishedMiners;
    public Text m_OutpostsRemaining;
	public Text m_IncomingWaveText;
	public Text m_IncomingWaveTextVal;
	public Image m_IncomingWaveIcon;
    public UIDialogDisplay m_DialogText;
	public Text m_ObjectiveText;
	public Image m_ActiveMinerPercent_Fill;
	public Image m_ActiveConstructionPercent_Fill;
	public AudioSource m_UIAudioSelect;
	public AudioSource m_UIAudioBack;

    /// <summary>
    /// Structure currently being dragged into place. While it is set, Update moves it under the
    /// pointer and skips world clicks; it is cleared once the pointer is released and Build has
    /// been called.
    /// </summary>
    protected GameObject m_BuildingObject;

    /// <summary>
    /// Friendly object whose context panel is showing. Set only by SelectObject and cleared by
    /// DeselectObjects, which also turns its highlight off.
    /// </summary>
    protected GameObject m_SelectedObject;
    /// <summary>
    /// Seconds left before the incoming-wave panel slides away. Zero means no countdown is running.
    /// </summary>
    protected float m_IncomingWaveTimer = 0.0f;

    /// <summary>
    /// Spawned build-bar buttons, parallel to m_BuildBarObjects and sized from it in Awake.
    /// </summary>
    protected GameObject[] m_BuildBarButtons;


    #region Global Accessors

    public delegate void EventDelegate(BaseEventData baseEvent);

    /// <summary>
    /// Instance used by every static method. Each of those methods checks it first and does nothing
    /// when no manager is present.
    /// </summary>
    protected static GameUIManager m_GUI = null;

    #endregion


    #region Unity Methods

    // Use this for initialization
    void Awake()
	{
        // Stored before anything else so static calls made by other objects during their own Awake
        // or Start find this instance.
        m_GUI = this;

        // Hide all dynamic UI at the start
        if (m_BuildPanel)
		{
			m_BuildPanel.SetActive(true);
		}
		
		if (m_SelectedObjectPanel)
		{
			m_SelectedObjectPanel.SetActive(false);
		}

		if (m_SpaceStationPanel)
		{
			m_SpaceStationPanel.SetActive(false);
		}

		if(m_ShipyardPanel)
		{
			m_ShipyardPanel.SetActive(false);
		}

		if (m_GameOverPanel)
		{
			m_GameOverPanel.SetActive(false);
		}

		if (m_VictoryPanel)
		{
			m_VictoryPanel.SetActive(false);
		}

		if (m_IncomingWavePanel)
		{
			m_IncomingWavePanel.SetActive(false);
		}

        if (m_DialogPanel)
        {
            m_DialogPanel.SetActive(false);
        }

		if (m_ObjectivePanel)
		{
			m_ObjectivePanel.SetActive(true);
		}

		if (m_PauseMenuPanel)
		{
			m_PauseMenuPanel.SetActive(false);
		}

        if (m_BoostEnergyButton)
        {
            m_BoostEnergyButton.SetActive(true);
        }

        if (m_ConfirmBoostPanel)
        {
            m_ConfirmBoostPanel.SetActive(false);
        }

        if (m_BoostShieldButton)
        {
            m_BoostShieldButton.SetActive(true);
        }

        if (m_ConfirmBoostShieldPanel)
        {
            m_ConfirmBoostShieldPanel.SetActive(false);
        }

        if (m_PlayerPanel)
        {
            m_PlayerPanel.SetActive(true);
        }

		if (m_VitalsPanel)
		{
			m_VitalsPanel.SetActive(true);
		}

		if (m_OutpostsVitalsPanel)
		{
			m_OutpostsVitalsPanel.SetActive(false);
		}

		if (m_OutpostsPanel)
		{
			m_OutpostsPanel.SetActive(false);
		}

		if (m_ObjectivePanel)
		{
			m_ObjectivePanel.SetActive(false);
		}

		if (m_SystemPanel)
		{
			m_SystemPanel.SetActive(true);
		}

		if (m_OptionsPanel)
		{
			m_OptionsPanel.SetActive(false);
		}

		if (m_HelpGuidePanel)
		{
			m_HelpGuidePanel.SetActive(false);
		}

		if (m_DebugPanel)
		{
			// The debug panel is visible only in development builds and hidden in release builds.
			m_DebugPanel.SetActive(Debug.isDebugBuild);
		}

        if (m_AlertPing)
        {
            // Emission starts off so the ping particles appear only after TriggerAlertPing turns
            // them on.
            var emission = m_AlertPing.emission; emission.enabled = false;
        }


		if (m_StructureInfoPanel)
		{
			m_StructureInfoPanel.SetActive(false);
		}

	    // Show world UI
		m_SpawnedWorldUIParent.gameObject.SetActive(true);

        // Show buildable objects
        m_BuildBarButtons = new GameObject[m_BuildBarObjects.Length];
		// Creates one button per build-bar prefab, including prefabs that are not yet purchased;
		// InitBuildButtons hides those afterwards.
		for (int i = 0; i < m_BuildBarObjects.Length; ++i)
		{
			var button = Instantiate(m_BuildBarButtonPrefab, m_BuildBarButtonPrefab.transform.position, m_BuildBarButtonPrefab.transform.rotation);
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the new parent.
			button.transform.SetParent(m_BuildPanel.transform, false);
			// The index is appended to the name because all buttons share one handler, and
			// PointerDownMethod recovers the index from the last one or two characters of the
			// name.
			button.name = m_BuildBarButtonPrefab.name + i;

            // The button prefab must carry an EventTrigger component. The listener is added in
            // code so each button reports a pointer-down instead of waiting for a click.
            EventTrigger trigger = button.GetComponent<EventTrigger>();
            EventTrigger.Entry pointerDownEvent = new EventTrigger.Entry();
            pointerDownEvent.eventID = EventTriggerType.PointerDown;
            pointerDownEvent.callback = new EventTrigger.TriggerEvent();
            UnityEngine.Events.UnityAction<BaseEventData> myMethodDelegate = new UnityEngine.Events.UnityAction<BaseEventData>(this.PointerDownMethod);
            pointerDownEvent.callback.AddListener(myMethodDelegate);
            trigger.triggers.Add(pointerDownEvent);
            
			m_BuildBarButtons[i] = button;
        }

		// Runs after the loop so every slot in m_BuildBarButtons is filled before icons, names,
		// prices and layout are applied.
		InitBuildButtons();
	}

    // Use this for initialization
    void Start()
	{
		// Done in Start rather than Awake so it runs after every object's Awake has finished.
		if ((m_OutpostsVitalsPanel != null) && (OutpostManager.GetNumOutposts() > 0))
		{
			m_OutpostsVitalsPanel.SetActive(true);
		}

        if (m_ActiveConstructionPercent_Fill)
        {
            // The manager reports percentages from 0 to 100 while Image.fillAmount expects 0 to 1,
            // so 50 becomes a half-filled image.
            m_ActiveConstructionPercent_Fill.fillAmount = StructureManager.ConstructionGetEnabledPercentage() / 100.0f;
        }
        if (m_ActiveMinerPercent_Fill)
        {
            m_ActiveMinerPercent_Fill.fillAmount = StructureManager.MinersGetEnabledPercentage() / 100.0f;
        }

		// Disable powerbuttons on the tutorial levels
		PersistentData data = PersistentDataManager.GetData();
		// Campaign 1 gates controls by level: levels up to 2 hide both power buttons, and levels
		// up to 5 also hide both boost buttons. RevealAndFlashPowerControlButtons can show the
		// power buttons again.
		if(data.SelectedGameModeGet() == GameMode.Campaign)
		{
			if(data.SelectedCampaignGet() == 1)
			{
				if(data.SelectedLevelGet() <= 2)
				{
					if (m_MinerPowerButton != null)
					{
						m_MinerPowerButton.SetActive(false);
					}

					if (m_ConstructPowerButton != null)
					{
						m_ConstructPowerButton.SetActive(false);
					}
				}

				// Turn off space power ability
				if(data.SelectedLevelGet() <= 5)
				{
					// Awake turned these buttons on, so in these early levels they are hidden
					// here.
					if (m_BoostEnergyButton)
					{
						m_BoostEnergyButton.SetActive(false);
					}
					if (m_BoostShieldButton)
					{
						m_BoostShieldButton.SetActive(false);
					}
				}
			}
		}
	}


    // Update is called once per frame
    void Update()
    {
        // PERF
        Utils.ProfilerStartSample("GameUIManagerStage1");

        // While a structure is being placed it follows the pointer for as long as the primary
        // pointer is held, and releasing the pointer commits the build.
        if (m_BuildingObject)
        {
            // Placing a structure
            if (InputManager.GetPrimaryPointerIsDown() == false)
            {
                // Build is called before the reference is cleared, so the controller commits at
                // the position from the previous frame's update.
                StructureController structureController = m_BuildingObject.GetComponent<StructureController>();
                if(structureController)
                {
                    structureController.Build();
                }
                m_BuildingObject = null;
            }
            // After a release the reference is already null, so this call only moves the object on
            // frames where the pointer is still down.
            UpdateBuildObjectPosition();
        }
        else if (EventSystem.current.currentSelectedGameObject == null && InputManager.GetPrimaryPointerReleased() && GameCameraController.IsWorldClickAllowed() && (LevelManager.IsGamePaused() == false) && (LevelManager.IsPrologue() == false))
        {
			// Determin if we clicked on a pickup
			Ray ray = Camera.main.ScreenPointToRay(InputManager.GetPrimaryPointerPosition());
			// World clicks are handled only when no UI element holds selection, the pointer was
			// released, the camera allows world clicks, and the game is neither paused nor in the
			// prologue. One ray from the pointer is tested against two layers in turn.
			RaycastHit hit;
			int layerMask = LayerMask.GetMask("Pickup");
			// Only colliders on the Pickup layer within 100 world units are considered, so
			// anything further along the ray is ignored.
			bool bHit = Physics.Raycast(ray, out hit, 100.0f, layerMask);
			if(bHit)
			{
                Pickup pickup = hit.transform.gameObject.GetComponent<Pickup>();
				if(pickup)
                {
					pickup.Collect();
                }
                else
                {
                    Debug.LogError("Object on pickup layer withut a pickup component! : " + hit.transform.name);
                }
			}

			// Determine if we clicked on a friendly
			layerMask = LayerMask.GetMask("Friendly");
			// The same ray is reused against the Friendly layer, so a single click can collect a
			// pickup and also select a friendly behind it.
			bHit = Physics.Raycast(ray, out hit, 100.0f, layerMask);
			// Deselecting before the hit test means a click that hits no friendly clears the
			// current selection, and a hit replaces it.
			DeselectObjects();
			if (bHit)
			{
				SelectObject(hit.transform.gameObject);
			}
		}
        Utils.ProfilerEndSample();

        // PERF
        Utils.ProfilerStartSample("GameUIManagerStage2");

        // Once the level is no longer in progress, for example after victory, game over or
        // quitting from the pause menu, any pointer press returns to the frontend.
        if (InputManager.GetPrimaryPointerPressed() && (LevelManager.GetLevelState() != LevelManager.LevelState.InProgress))
        {
            LevelManager.SwitchToFrontend();
        }

		// Cancel the wave warning
		if(m_IncomingWaveTimer > 0.0f)
		{
			// Uses scaled delta time, so the warning stays up longer while the game is paused or
			// slowed and shorter when time is sped up.
			m_IncomingWaveTimer -= Time.deltaTime;
			if(m_IncomingWaveTimer <= 0.0f)
			{
				m_IncomingWaveTimer = 0.0f;
				Animator animator = m_IncomingWavePanel.GetComponent<Animator>();
				if (animator)
				{
					animator.Play("ui_incomingSlideUp");
				}
			}
		}

		// Update player's crystal
		if (m_PlayerCrystal)
		{
			// Crystal is truncated to a whole number for display, so 12.9 shows as 12.
			m_PlayerCrystal.SetValue((int)PlayerManager.GetCrystal());
		}

		// Read once per frame and shown on both gem displays.
		int spaceBucks = PersistentDataManager.GetData().SpaceGemsGet();
		if (m_PlayerGems)
		{
			m_PlayerGems.SetValue(spaceBucks);
		}

		// Update player's gems
		if (m_PlayerGems2)
		{
			m_PlayerGems2.SetValue(spaceBucks);
		}

		// Update station health/power
		if (m_StationHealth)
		{
			m_StationHealth.value = StructureManager.SpaceStationGetHealthCoef();
		}
		if (m_StationPower)
		{
			m_StationPower.value = StructureManager.SpaceStationGetPowerCoef();
		}

        // Update miner status
        if (m_FinishedMiners && m_SellMinersButton)
        {
            // The sell button is shown only while at least one miner has finished, and its counter
            // is refreshed only while the button is showing.
            int finishedMiners = StructureManager.MinersGetNumFinished();
            if (finishedMiners <= 0)
            {
                m_SellMinersButton.gameObject.SetActive(false);
            }
            else
            {
                m_SellMinersButton.gameObject.SetActive(true);
                m_FinishedMiners.text = finishedMiners.ToString();
            }
        }

        // Update outpost status
        if (m_OutpostsRemaining)
        {
            // Rewritten every frame, so the label always matches the manager's current count.
            m_OutpostsRemaining.text = OutpostManager.GetNumOutposts().ToString();
        }

		// Update building goal text
		UpdateObjectiveGoal();
        
		// PERF
        Utils.ProfilerEndSample();

        // PERF
        Utils.ProfilerStartSample("GameUIManagerStage3");

        // Update dynamic UI logic
        UpdateSelectedObjectUI();
        
		// PERF
        Utils.ProfilerEndSample();

        // PERF
        Utils.ProfilerStartSample("GameUIManagerStage4");

        UpdateBuildObjects();

		// PERF
        Utils.ProfilerEndSample();
    }
    #endregion


    #region Input Methods

    // This is how we will map button clicks to IDs
    public void PointerDownMethod(BaseEventData baseEvent)
    {
		// Recovers the build index from the button name set in Awake. For a name ending in "12"
		// the last two characters parse to 12. For a name ending in "n3" they fail to parse, so
		// the last character alone gives 3. If both attempts fail, the index stays 0.
		int buildItem = 0;
		if(int.TryParse(baseEvent.selectedObject.name.Substring(baseEvent.selectedObject.name.Length - 2, 2), out buildItem) == false)
		{
			int.TryParse(baseEvent.selectedObject.name.Substring(baseEvent.selectedObject.name.Length - 1, 1), out buildItem);
		}
        BuildButtonClicked(buildItem);
    }

    /// <summary>
    /// Placement starts only when the index lies inside the build-bar array, the prefab slot is
    /// filled and the player's crystal covers the build price. Otherwise the call does nothing.
    /// </summary>
    public void BuildButtonClicked(int BuildItemIndex)
    {        
        // Check if we can build item at index 
        if (BuildItemIndex < m_BuildBarObjects.Length && m_BuildBarObjects[BuildItemIndex] && (PlayerManager.GetCrystal() >= GetPrice(m_BuildBarObjects[BuildItemIndex])))
        {
            // The new structure spawns at the pointer's world position, and Update keeps it under
            // the pointer from then on.
            Vector3 buildPosition = Utils.ScreenPosToWorldPos(InputManager.GetPrimaryPointerPosition());
            
            // Build the item
            m_BuildingObject = Instantiate(m_BuildBarObjects[BuildItemIndex], buildPosition, Quaternion.identity);

            // Update state
            if (m_BuildingObject)
            {
                // Parented under the shared structure root rather than the UI hierarchy.
                m_BuildingObject.transform.SetParent(StructureManager.GetStructureParentTransform());
                
                StructureController controller = m_BuildingObject.GetComponent<StructureController>();
                if(controller)
                {
                    // The Placing state marks the structure as not yet built; Update calls Build
                    // once the pointer is released.
                    controller.SetState(StructureState.Placing);
                }

                // Any open context panel closes so it does not track an object while a new one is
                // being placed.
                DeselectObjects();
            }
        }       
    }

    /// <summary>
    /// The sell handler closes the panel afterwards, so the sold object is never left selected.
    /// </summary>
    public void SelectedObjectPanelSellButtonClicked()
    {
        if (m_SelectedObject)
        {
            StructureController controller = m_SelectedObject.GetComponent<StructureController>();
            if (controller)
            {
                controller.Sell();
            }
        }

        DeselectObjects();
    }

    /// <summary>
    /// The panel is closed after upgrading too, so the next click rebuilds it from the upgraded
    /// values.
    /// </summary>
    public void SelectedObjectPanelUpgradeButtonClicked()
    {
        if (m_SelectedObject)
        {
            StructureController controller = m_SelectedObject.GetComponent<StructureController>();
            if (controller)
            {
                controller.Upgrade();
            }
        }

        DeselectObjects();
    }

	/// <summary>
	/// Does not deselect, so the panel stays open and the next Update hides the carrier button if
	/// CanManualCallForCarrier now returns false.
	/// </summary>
	public void SelectedObjectPanelCallCarrierClicked()
	{
		if (m_SelectedObject)
		{
			Miner miner = m_SelectedObject.GetComponent<Miner>();
			if (miner != null)
			{
				miner.ManualCallForCarrier();
			}
		}
	}

    /// <summary>
    /// Fires the selected outpost's EMP. The button's interactable state in UpdateSelectedObjectUI
    /// gates this on the cooldown being full.
    /// </summary>
    public void OutpostPanelEMPClicked()
    {
        if (m_SelectedObject)
        {
            FriendlyOutpostController outpost = m_SelectedObject.GetComponent<FriendlyOutpostController>();
            if (outpost)
            {
                outpost.FireEMP();
            }
        }

        DeselectObjects();
    }

    public void SpaceStationPanelEMPClicked()
    {
        // The panel closes before the station ability runs, so the selection is cleared whatever
        // the ability does.
        DeselectObjects();

        StructureManager.SpaceStationActivateEMP();
    }

    public void SpaceStationPanelNovaClicked()
    {
        DeselectObjects();

        StructureManager.SpaceStationActivateNova();
    }
    
	/// <summary>
	/// Calls the energy boost first, then toggles the confirmation panel, which checks the gem cost
	/// when it opens.
	/// </summary>
	public void SpaceStationPanelBoostEnergyChargeClicked()
    {
        DeselectObjects();

        StructureManager.SpaceStationBoostEnergyCharge();
        ConfirmBoostPanel();
    }

	public void SpaceStationPanelBoostShieldClicked()
	{
		DeselectObjects();
		
		// Applies the same invulnerability call as
		// SpaceStationPanelActivateInvulnerabilityClicked, then toggles the gem confirmation
		// panel.
		StructureManager.ActivateStructureInvulnerability();
		ConfirmBoostShieldPanel();
	}

	public void SpaceStationReturnClicked()
	{
		// Only moves the camera back to the station; it does not change the selection.
		GameCameraController.LerpToStation();
	}

	public void SpaceStationPanelActivateInvulnerabilityClicked()
	{
		DeselectObjects();

		StructureManager.ActivateStructureInvulnerability();
	}
    /// <summary>
    /// Refreshes the panel at once so the fighter count and affordability reflect the new fighter
    /// without waiting a frame.
    /// </summary>
    public void ShipyardPanelBuildFighterClicked()
    {
        if (m_SelectedObject)
        {
            StructureShipyardController shipyard = m_SelectedObject.GetComponent<StructureShipyardController>();
            if (shipyard)
            {
                shipyard.BuildFighter();
            }

            UpdateSelectedObjectUI();
        }
    }

    /// <summary>
    /// Cycles the shipyard's unit behaviour and redraws the panel so the behaviour label updates
    /// immediately.
    /// </summary>
    public void ShipyardPanelUnitBehaviourButtonClicked()
    {
        if (m_SelectedObject)
        {
            StructureShipyardController shipyard = m_SelectedObject.GetComponent<StructureShipyardController>();
            if (shipyard)
            {
                shipyard.NextUnitBehaviour();
            }

            UpdateSelectedObjectUI();
        }
    }

    /// <summary>
    /// Cycles miner power through three steps: 100 goes to 0, 0 goes to 50, and any other value,
    /// including 50, goes to 100. The exact float comparisons rely on the manager returning exactly
    /// these values.
    /// </summary>
    public void MinerPanelActiveMinersPressed()
    {
        float enabledPercentage = StructureManager.MinersGetEnabledPercentage();

        if(enabledPercentage == 100.0f)
        {
            StructureManager.MinersSetEnabledPercentage(0.0f);
        }
        else
        {
            if(enabledPercentage == 0.0f)
            {
                StructureManager.MinersSetEnabledPercentage(50.0f);
            }
            else
            {
               StructureManager.MinersSetEnabledPercentage(100.0f);
            }
        }

        // Reads the value back from the manager rather than reusing the one just set, so the bar
        // shows what the manager actually stored.
        if (m_ActiveMinerPercent_Fill)
        {
            m_ActiveMinerPercent_Fill.fillAmount = StructureManager.MinersGetEnabledPercentage() / 100.0f;
        }
    }

    /// <summary>
    /// The sell-miners button's visibility is driven by Update from the finished-miner count.
    /// </summary>
    public void MinerPanelSellAllFinishedMiners()
    {
        DeselectObjects();

        StructureManager.MinersSellAllFinished();
    }

    /// <summary>
    /// Same three-step cycle as the miner button (100, 0, 50, 100), applied to construction.
    /// </summary>
    public void ConstructionPercentagePressed()
    {
        float enabledPercentage = StructureManager.ConstructionGetEnabledPercentage();

        if (enabledPercentage == 100.0f)
        {
            StructureManager.ConstructionSetEnabledPercentage(0.0f);
        }
        else
        {
            if (enabledPercentage == 0.0f)
            {
                StructureManager.ConstructionSetEnabledPercentage(50.0f);
            }
            else
            {
                StructureManager.ConstructionSetEnabledPercentage(100.0f);
            }
        }

        if (m_ActiveConstructionPercent_Fill)
        {
            m_ActiveConstructionPercent_Fill.fillAmount = StructureManager.ConstructionGetEnabledPercentage() / 100.0f;
        }
    }

	/// <summary>
	/// Steps the game speed multiplier and labels the pressed button with the new value, for
	/// example "2x".
	/// </summary>
	public void TimeButtonClicked(Text buttonLabel)
	{
		LevelManager.TimeAdvanceMulti();

		if (buttonLabel)
		{
            buttonLabel.text = LevelManager.TimeGetMulti() + "x";
		}
	}

	/// <summary>
	/// Closes the help guide and toggles pause, so a second press resumes the game.
	/// </summary>
	public void OptionsButtonClicked()
	{
		DeselectObjects();

		if (m_HelpGuidePanel)
		{
			m_HelpGuidePanel.SetActive(false);
		}

		LevelManager.PauseGame(!LevelManager.IsGamePaused());
	}

	/// <summary>
	/// Closes the options and help panels before unpausing so neither stays open over gameplay.
	/// </summary>
	public void PauseMenuResumeClicked()
	{
		if (m_OptionsPanel)
		{
			m_OptionsPanel.SetActive(false);
		}

		if (m_HelpGuidePanel)
		{
			m_HelpGuidePanel.SetActive(false);
		}

		LevelManager.PauseGame(false);
	}

	/// <summary>
	/// Toggles the options panel and always closes the help guide, so the two never show together.
	/// </summary>
	public void PauseMenuOptionsClicked()
	{
		if (m_OptionsPanel)
		{
			if (!m_OptionsPanel.activeSelf)
			{
				m_OptionsPanel.SetActive(true);
			}
			else
			{
				m_OptionsPanel.SetActive(false);
			}
		}

		if (m_HelpGuidePanel.activeSelf)
		{
			m_HelpGuidePanel.SetActive(false);
		}
	}

	/// <summary>
	/// Unpausing first lets the game run again; setting the state to Abandoned then makes Update
	/// send the next pointer press to the frontend.
	/// </summary>
	public void PauseMenuQuitClicked()
	{
		LevelManager.PauseGame(false);
		LevelManager.SetLevelState(LevelManager.LevelState.Abandoned);
	}
    
	/// <summary>
	/// Plays the select sound before the dialog manager advances or closes the dialog.
	/// </summary>
	public void DialogClicked()
    {
		PlayUIAudioSelect();
        DialogManager.DialogDismissed();
    }
    
	/// <summary>
	/// Toggles the help guide and closes the options panel, mirroring PauseMenuOptionsClicked.
	/// </summary>
	public void HelpMenuClicked()
	{
		if (m_HelpGuidePanel)
		{
			if(!m_HelpGuidePanel.activeSelf)
			{
				m_HelpGuidePanel.SetActive(true);
			}
			else
			{
				m_HelpGuidePanel.SetActive(false);
			}
		}

		// Always close Settings panel if we open the help menu
		if(m_OptionsPanel && m_OptionsPanel.activeSelf)
		{
			m_OptionsPanel.SetActive(false);
		}
	}
	#endregion


	#region Utility Methods

	/// <summary>
	/// Fills each build button with its icon, name and price, hides buttons for structures that are
	/// not purchased, and lays out the visible ones left to right with no gaps.
	/// </summary>
	protected void InitBuildButtons()
    {
        // Counts only the visible buttons, so hidden ones take no space in the row.
        int offset = 0;
        UIBuildButton buildButton = null;

        for (int i = 0; i < m_BuildBarObjects.Length; i++)
        {
            if (m_BuildBarButtons[i])
            {
                buildButton = m_BuildBarButtons[i].GetComponent<UIBuildButton>();
                buildButton.m_Icon.sprite = m_BuildBarImage[i];
                buildButton.m_ItemName.text = GetName(m_BuildBarObjects[i]);
                buildButton.m_Price.text = GetPrice(m_BuildBarObjects[i]).ToString();

                if (!IsAvailable(m_BuildBarObjects[i]))
                {
                    m_BuildBarButtons[i].SetActive(false);
                }
                else
                {
                    // Each visible button sits 68 units after the previous one, starting 48 in.
                    // The third visible button (offset 2) gets an x of 48 + 136 = 184.
                    int xOffset = offset * 68;
                    m_BuildBarButtons[i].GetComponent<RectTransform>().offsetMin = new Vector2(48 + xOffset, 0);
                    m_BuildBarButtons[i].GetComponent<RectTransform>().offsetMax = new Vector2(48 + xOffset, 0);
                    offset++;
                }
            }
        }

		if (m_BuildPanelFrame && m_BuildPanel)
		{
			// The panel is sized to fit the visible buttons: four of them give 4 * 68 + 24 = 296
			// wide by 64 high.
			m_BuildPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(offset * 68 + 24, 64);
		}
    }

    /// <summary>
    /// The build price is the first entry of the structure's upgrade price list.
    /// </summary>
    protected int GetPrice(GameObject obj)
    {
        StructureController controller = obj.GetComponent<StructureController>();
        if (controller)
        {
            return controller.m_UpgradeCrystalPrices[0];
        }

        // A prefab without a StructureController reports a price of 0, so it always passes the
        // affordability checks.
        return 0;
    }

    /// <summary>
    /// Prefabs without a StructureController show "??" on their button.
    /// </summary>
    protected string GetName(GameObject obj)
    {
        StructureController controller = obj.GetComponent<StructureController>();
        if (controller)
        {
            return controller.m_DisplayName;
        }

        return "??";
    }

    /// <summary>
    /// A prefab is offered only if it has a StructureController and its structure type is marked
    /// purchased in persistent data. Otherwise it is treated as unavailable.
    /// </summary>
    protected bool IsAvailable(GameObject obj)
    {
        StructureController controller = obj.GetComponent<StructureController>();
        if (controller)
        {
            return PersistentDataManager.GetData().StructureIsPurchased(controller.GetStructureType());
        }

        return false;
    }
    #endregion


    #region UI Management Methods

    /// <summary>
    /// Restyles each visible build button every frame according to whether the current crystal
    /// covers its price. Hidden buttons are skipped.
    /// </summary>
    protected void UpdateBuildObjects()
    {
        UIBuildButton buildButton = null;

        for (int i = 0; i < m_BuildBarObjects.Length; ++i)
        {
            if (m_BuildBarButtons[i] && m_BuildBarButtons[i].activeInHierarchy)
            {
                buildButton = m_BuildBarButtons[i].GetComponent<UIBuildButton>();

                // Affordable prices get full-opacity yellow text at size 20 with the enabled
                // animation. Unaffordable ones get half-opacity bold text at size 14 with the
                // disabled animation.
                if (PlayerManager.GetCrystal() >= GetPrice(m_BuildBarObjects[i]))
                {
                    buildButton.m_Price.color = new Color(1.0f, 0.85f, 0.0f, 1.0f);
                    buildButton.m_Price.fontSize = 20;
                    buildButton.m_Price.fontStyle = FontStyle.Normal;
                    buildButton.m_IconAnimator.Play("ui_buildEnabled");
                    buildButton.m_ItemName.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
                else
                {
                    buildButton.m_Price.color = new Color(1.0f, 0.85f, 0.0f, 0.5f);
                    buildButton.m_Price.fontSize = 14;
                    buildButton.m_Price.fontStyle = FontStyle.Bold;
                    buildButton.m_IconAnimator.Play("ui_buildDisabled");
                    buildButton.m_ItemName.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the structure being placed under the pointer by converting the pointer's screen
    /// position to a world position each frame.
    /// </summary>
    protected void UpdateBuildObjectPosition()
    {
        if (m_BuildingObject)
        {
            Vector2 pos = InputManager.GetPrimaryPointerPosition();
            if (Application.isMobilePlatform)
            {
                // On mobile the pointer position is shifted by a fixed vertical offset before
                // conversion, so the structure is drawn away from the touch point.
                pos.y += GlobalDefines.CONTROLS_MOBILE_BUILDING_Y_OFFSET;
            }
            
            m_BuildingObject.transform.position = Utils.ScreenPosToWorldPos(pos);
        }
    }

    /// <summary>
    /// Does not clear the previous selection itself. The caller in Update calls DeselectObjects
    /// first, so only one object is highlighted at a time.
    /// </summary>
    protected void SelectObject(GameObject obj)
    {
        // Cache reference
        m_SelectedObject = obj;
        
        // Update visual
        ObjectController controller = obj.GetComponent<ObjectController>();
        if (controller)
        {
            controller.UserSelect(true);
        }

        // Builds the panel straight away so it appears on the same frame as the click.
        UpdateSelectedObjectUI();
    }

	/// <summary>
	/// Hides every context panel, including the structure info panel, removes the highlight from
	/// the selected object and clears the reference. Most button handlers call this to close the
	/// panel after acting.
	/// </summary>
	protected void DeselectObjects()
	{
		if (m_SelectedObjectPanel)
		{
			m_SelectedObjectPanel.SetActive(false);
		}

		if(m_StructureInfoPanel)
		{
			m_StructureInfoPanel.SetActive(false);
		}

		if (m_SpaceStationPanel)
		{
			m_SpaceStationPanel.SetActive(false);
		}

		// Hide shipyardPanel
		if (m_ShipyardPanel)
		{
			m_ShipyardPanel.SetActive(false);
		}

		// Hide outpostsPanel
		if (m_OutpostsPanel)
		{
			m_OutpostsPanel.SetActive(false);
		}

		if (m_SelectedObject)
		{
			ObjectController controller = m_SelectedObject.GetComponent<ObjectController>();
			if (controller)
			{
				controller.UserSelect(false);
			}
		}

		// Cleared last, because the highlight step above still needs the reference.
		m_SelectedObject = null;
	}

	/// <summary>
	/// Called every frame from Update and directly after selection or shipyard actions. It picks
	/// the panel type from the selected object's components, pins that panel to the object's screen
	/// position and fills it from the object's controllers.
	/// </summary>
	protected void UpdateSelectedObjectUI()
	{
		if (m_SelectedObject)
		{
			// The generic panel is the default. Station, shipyard and outpost components each
			// switch to their own panel, checked in that order.
			GameObject panel = m_SelectedObjectPanel;

			// Determine which panel we should be showing
			if (m_SelectedObject.GetComponent<StructureSpaceStationController>() != null)
			{
				panel = m_SpaceStationPanel;
			}
			else if (m_SelectedObject.GetComponent<StructureShipyardController>() != null)
			{
				panel = m_ShipyardPanel;
			}
            else if (m_SelectedObject.GetComponent<FriendlyOutpostController>() != null)
            {
                panel = m_OutpostsPanel;
            }

			// Update the panel if we have one to show
			if (panel)
			{
				// Move the panel to the new position
				RectTransform panelRect = panel.GetComponent<RectTransform>();
				if (panelRect)
				{
					// The viewport point runs from 0 to 1 across the screen, so using it as both
					// anchors pins the panel to the object; an object at screen centre gives
					// anchors of (0.5, 0.5).
					Vector2 pos = Camera.main.WorldToViewportPoint(m_SelectedObject.transform.position);
					panelRect.anchorMin = pos;
					panelRect.anchorMax = pos;
					panel.SetActive(true);
				}

				UISelectedObject ui = panel.GetComponent<UISelectedObject>();
				StructureController controller = m_SelectedObject.GetComponent<StructureController>();
				// Crystal is read once and truncated, then used for both the upgrade and fighter
				// affordability checks below.
				int crystal = (int)PlayerManager.GetCrystal();

				// Grab a reference to the selected object's controller
				if (controller)
				{
					// Update name
					if (ui.m_ObjectName)
					{
						ui.m_ObjectName.text = controller.m_DisplayName;
					}

					// Update sell
					if (ui.m_SellPrice)
					{
                        if (controller.CanSell())
                        {
                            ui.m_SellPrice.text = controller.GetSellPrice().ToString();
                        }
                        else
                        {
                            ui.m_SellPrice.text = string.Empty;
                        }
					}

                    // Update sell button
                    if (ui.m_SellButton)
                    {
                        bool sellActive = controller.CanSell();
                        if (ui.m_SellButton.gameObject.activeSelf != sellActive)
                        {
                            ui.m_SellButton.gameObject.SetActive(sellActive);
                        }
                    }

                    // Update upgrade button
                    if (ui.m_UpgradeButton)
                    {
						// At maximum upgrade level the upgrade button and the bonus icon group are
						// hidden together and none of the upgrade details are computed.
						bool upgradeActive = !controller.IsMaxUpgradeLevel();
						if (ui.m_UpgradeButton.gameObject.activeSelf != upgradeActive)
						{
							ui.m_UpgradeButton.gameObject.SetActive(upgradeActive);
						}

						// Update upgrade values
						if (ui.m_BonusRange && ui.m_BonusRange.transform.parent)
						{
							// The bonus icon group is the bonus range label's parent, so it is
							// toggled together with the upgrade button.
							GameObject bonusIcon = ui.m_BonusRange.transform.parent.gameObject;
							if (bonusIcon.activeSelf != upgradeActive)
							{
								bonusIcon.SetActive(upgradeActive);
							}
						}

						if (upgradeActive)
						{
							// Update price								
							int upgradePrice = controller.GetUpgradePrice();
							// Bonuses are previewed for the next level, one above the current
							// level.
							int newUpgradeLevel = controller.GetCurrentUpgradeLevel() + 1;
							if (ui.m_UpgradePrice)
							{
								ui.m_UpgradePrice.text = upgradePrice.ToString();
							}

							// Update upgrade button
							if (ui.m_UpgradeButton)
							{
								ui.m_UpgradeButton.interactable = (crystal >= upgradePrice);
							}	

							// Get startup range and damage values
							float rangeBase = controller.GetRangeOverlayRange();
							float rangeIncrease = controller.GetRangeIncreaseForLevel(newUpgradeLevel);
							int rangePercentage = 0;
							// The range bonus is shown as a percentage of the current range. With
							// a base of 10 and an increase of 2.5 this gives 25, displayed as
							// "+25%". A zero or negative base or increase leaves it at 0 and hides
							// the label.
							if (rangeBase > 0.0f && rangeIncrease > 0.0f)
							{
								rangePercentage = Mathf.RoundToInt((rangeIncrease / rangeBase) * 100.0f);
							}

							// Get startup and damage values
							float effectBase = controller.GetCurrentEffectiveness();
							float effectIncrease = controller.GetEffectivenessIncreaseForLevel(newUpgradeLevel);
							int effectPercentage = 0;
							// Computed the same way from current effectiveness: a base of 40 with
							// an increase of 10 gives "+25%".
							if (effectBase > 0.0f && effectIncrease > 0.0f)
							{
								effectPercentage = Mathf.RoundToInt((effectIncrease / effectBase) * 100.0f);
							}

							if (ui.m_BonusRange)
							{
								bool rangeActiveNext = rangePercentage > 0;
								if (ui.m_BonusRange.gameObject.activeSelf != rangeActiveNext)
								{
									ui.m_BonusRange.gameObject.SetActive(rangeActiveNext);
								}

								if (rangeActiveNext)
								{
									ui.m_BonusRange.text = "+" + rangePercentage + "%";
								}
							}

							if (ui.m_BonusDamage)
							{								
								bool effectActiveNext = effectPercentage > 0;
								if (ui.m_BonusDamage.gameObject.activeSelf != effectActiveNext)
								{
									ui.m_BonusDamage.gameObject.SetActive(effectActiveNext);
								}

								if (effectActiveNext)
								{
									// Get structure type - add up bonus damages!
									StructureType structType = controller.GetStructureType();
							
									// Show the right icon
									Image image = ui.m_BonusDamage.GetComponentInChildren<Image>();
									if (image)
									{
										// The bonus icon depends on the structure type; any type
										// not listed here gets the damage icon.
										if (structType == StructureType.PowerGenerator)
										{
											image.sprite = ui.m_BonusIconPower;
										}
										else if (structType == StructureType.Shipyard)
										{
											image.sprite = ui.m_BonusIconFighter;
										}
										else if (structType == StructureType.Refinery)
										{
											image.sprite = ui.m_BonusIconCarrier;
										}
										else if (structType == StructureType.RepairStation)
										{
											image.sprite = ui.m_BonusIconDrone;
										}
										else if (structType == StructureType.Miner)
										{
											image.sprite = ui.m_BonusIconSpeed;
										}
										else
										{
											image.sprite = ui.m_BonusIconDamage;
										}
									}

                                    // Get suffix
                                    string suffix = "%";
                                    // For these three types the raw increase is shown as a count
                                    // without a percent sign. The int cast truncates, so 1.7 shows
                                    // as "+1".
                                    if(structType == StructureType.Shipyard || structType == StructureType.Refinery || structType == StructureType.RepairStation)
                                    {
                                        effectPercentage = (int)effectIncrease;
                                        suffix = string.Empty;
                                    }

									ui.m_BonusDamage.text = "+" + effectPercentage + suffix;
								}
							}
						}
                    }

					// Update stats button
					if(ui.m_ShowStatsButton)
					{
						// Power nodes show link usage instead of the stats button; every other
						// structure shows the stats button and hides the link text.
						if(controller.GetStructureType() == StructureType.PowerNode)
						{
							ui.m_ShowStatsButton.gameObject.SetActive(false);

							// Update links
							if(m_PowerLinksUsedText)
							{
								// Enable power link text object
								m_PowerLinksUsedText.transform.parent.gameObject.SetActive(true);

								PowerNode node = controller.GetComponent<PowerNode>();
								// Used links are the maximum minus spare links: with 4 maximum and
								// 1 spare the label reads "3/4", and with no spare links it reads
								// "Max".
								int usedLinks = node.m_MaxLinks - node.GetNumSpareLinks();
								if(usedLinks == node.m_MaxLinks)
								{
									m_PowerLinksUsedText.GetComponent<Text>().text = "Max";
								}
								else
								{
									m_PowerLinksUsedText.GetComponent<Text>().text = usedLinks + "/" + node.m_MaxLinks;
								}
							}
						}
						else
						{
							ui.m_ShowStatsButton.gameObject.SetActive(true);

							// Disable power link text object
							if(m_PowerLinksUsedText)
							{
								m_PowerLinksUsedText.transform.parent.gameObject.SetActive(false);
							}
						}
					}
                }

                // Update call carrier button
                if (ui.m_CallCarrierButton)
                {
                    // The carrier button shows only for miners that currently allow a manual call.
                    // For any other object it is hidden.
                    Miner miner = m_SelectedObject.GetComponent<Miner>();
                    bool bCarrierActive = (miner != null) && miner.CanManualCallForCarrier();
                    if (ui.m_CallCarrierButton.gameObject.activeSelf != bCarrierActive)
                    {
                        ui.m_CallCarrierButton.gameObject.SetActive(bCarrierActive);
                    }
                }

                // Update space station buttons
                if (panel == m_SpaceStationPanel)
                {
                    if (ui.m_EMPButton)
                    {
						// EMP is usable only when the ability is purchased and the station has
						// enough power. Nova is hidden entirely until purchased, and once shown it
						// is greyed out until there is enough power.
						ui.m_EMPButton.interactable = (PersistentDataManager.GetData().StationAbilityIsPurchased(StationAbilityType.EMP) && StructureManager.SpaceStationHasEnoughPowerForEMP());
                    }
                    
                    if (ui.m_NovaButton)
                    {
                        bool bNovaActive = PersistentDataManager.GetData().StationAbilityIsPurchased(StationAbilityType.Nova);
                        if (ui.m_NovaButton.gameObject.activeSelf != bNovaActive)
                        {
                            ui.m_NovaButton.gameObject.SetActive(bNovaActive);
                        }

                        if(bNovaActive)
                        {
                            ui.m_NovaButton.interactable = StructureManager.SpaceStationHasEnoughPowerForNova();
                        }
                    }


                }

                // Update shipyard buttons
                StructureShipyardController shipyard = m_SelectedObject.GetComponent<StructureShipyardController>();
                // Shipyard details are refreshed every frame while it is selected, so the fighter
                // count and affordability stay current.
                if (shipyard)
                {
                    if (ui.m_BuildFighterButton)
                    {
                        // Make sure we can afford another fighter  
                        if (shipyard.m_FighterCrystalPrice <= crystal)
                        {
                            ui.m_BuildFighterButton.interactable = true;
                        }
                        else
                        {
                            ui.m_BuildFighterButton.interactable = false;
                        }
                    }

                    if (ui.m_BuildFighterPrice)
                    {
                        ui.m_BuildFighterPrice.text = shipyard.m_FighterCrystalPrice.ToString();
                    }

                    if (ui.m_UnitBehaviour)
                    {
                        ui.m_UnitBehaviour.text = shipyard.GetUnitBehaviourString();
                    }
                    
					if (ui.m_NumFighters)
					{
						ui.m_NumFighters.text = shipyard.GetNumFightersString();
					}

					if (ui.m_FightersTotal)
                    {
                        // Both bars use 0.1 per unit, so they fill completely at 10: a maximum of
                        // 6 fills 0.6 and 4 used slots fill 0.4.
                        ui.m_FightersTotal.fillAmount = 0.1f * shipyard.GetNumUnitsMax();
                    }

					if (ui.m_FightersActive)
					{
						ui.m_FightersActive.fillAmount = 0.1f * shipyard.GetNumUsedSlots();
					}
                }

				// Update outpost buttons
				FriendlyOutpostController outpost = m_SelectedObject.GetComponent<FriendlyOutpostController>();
				if (outpost)
				{
					// The outpost EMP is usable only once the cooldown fraction reaches 1, and the
					// timer image fills in step with that fraction.
					float empCoef = outpost.GetEMPCooldownCoef();

					if (ui.m_EMPButton)
					{
						ui.m_EMPButton.interactable = (empCoef >= 1.0f);
					}

					if (ui.m_EMPTimer)
					{
						ui.m_EMPTimer.fillAmount = empCoef;
					}
				}

				// Update info block
                if(m_StructureInfoPanel.activeSelf)
                {
                    // The info block lists the persistent upgrades for the selected structure's
                    // type, looked up by the type's integer value. Types with no list leave the
                    // panel unchanged.
                    PersistentUpgradeType[] upgradeList = GlobalDefines.STRUCTURE_PERSISTENT_UPGRADES[(int)controller.GetStructureType()];
                    if (upgradeList != null)
                    {
                        // Reparented under the active panel with its local layout kept, so it
                        // moves with the panel.
                        m_StructureInfoPanel.transform.SetParent(panel.transform, false);

                        // show the window
                        RectTransform structInfoT = m_StructureInfoPanel.GetComponent<RectTransform>();
                        // The height grows by 20 per listed upgrade on a base of 22, so three
                        // upgrades give 82.
                        structInfoT.sizeDelta = new Vector2(176.0f, 22.0f + upgradeList.Length * 20.0f);

                        UIStructureInfo structInfo = m_StructureInfoPanel.GetComponent<UIStructureInfo>();
                        PersistentData data = PersistentDataManager.GetData();

                        // The panel has six rows. Rows beyond the upgrade list are hidden, so a
                        // type with more than six upgrades shows only the first six.
                        for (int i = 0; i < 6; ++i)
                        {
                            // need to turn off empty lines
                            if(upgradeList.Length > i)
                            {
                                structInfo.m_infoBlock[i].SetActive(true);

                                // update the bar sizes
                                structInfo.m_barValueMax[i].GetComponent<RectTransform>().localScale = new Vector3(10.0f / GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[(int)upgradeList[i]], 1.0f, 1.0f);
                                // Each bar is scaled by 10 divided by that upgrade's maximum
                                // level, and its fill is 0.1 per owned level. For a maximum of 5
                                // the scale is 2, so level 3 fills 0.3 of a doubled bar, which is
                                // 3/5 of the base width.
                                structInfo.m_barValue[i].GetComponent<RectTransform>().localScale = new Vector3(10.0f / GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[(int)upgradeList[i]], 1.0f, 1.0f);

                                // update the text
                                structInfo.m_textName[i].text = TextDataManager.GetPersistentUpgradeNameText(upgradeList[i]);

                                // update the bar values
                                structInfo.m_barValue[i].fillAmount = 0.1f * data.PersistentUpgradeGetLevel((int)upgradeList[i]);
                            }
                            else
                            {
                                structInfo.m_infoBlock[i].SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Runs only while the objective panel is showing. The goal sub-panel is hidden when the active
	/// objective has no goal text and shown with that text otherwise.
	/// </summary>
	protected void UpdateObjectiveGoal()
	{
		if(m_ObjectivePanel.activeSelf && m_ObjectiveGoalPanel && m_ObjectiveGoalText)
		{
			string goalText = ObjectiveManager.GetActiveObjectiveGoalText();

			// Both null and empty goal text count as no goal.
			if(string.IsNullOrEmpty(goalText))
			{
				if(m_ObjectiveGoalPanel.activeSelf)
				{
					m_ObjectiveGoalPanel.SetActive(false);
				}
			}
			else
			{
				if(!m_ObjectiveGoalPanel.activeSelf)
				{
					m_ObjectiveGoalPanel.SetActive(true);
				}

				m_ObjectiveGoalText.text = goalText;
			}
		}
	}

	#endregion


	#region Global Methods

	/// <summary>
	/// Lets other systems close every context panel and clear the selection without holding a
	/// reference.
	/// </summary>
	public static void TurnOffAllDynamicUI()
	{
		if (m_GUI)
		{
			m_GUI.DeselectObjects();
		}
	}

	/// <summary>
	/// Hides the build bar, boost confirmation, player, vitals and system panels and shows the
	/// prologue UI in their place.
	/// </summary>
	public static void TurnOffGameplayControls()
	{
		if (m_GUI)
		{
			m_GUI.m_BuildPanel.SetActive(false);
            m_GUI.m_ConfirmBoostPanel.SetActive(false);
			m_GUI.m_PlayerPanel.SetActive(false);
			m_GUI.m_VitalsPanel.SetActive(false);
			m_GUI.m_SystemPanel.SetActive(false);
			m_GUI.m_PrologueUI.SetActive(true);
		}
    }

    /// <summary>
    /// Hides all spawned arrows and bars at once by disabling their shared parent.
    /// </summary>
    public static void TurnOffWorldUIObjects()
    {
        if(m_GUI && m_GUI.m_SpawnedWorldUIParent != null)
        {
            m_GUI.m_SpawnedWorldUIParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only shows the panel. Returning to the frontend happens in Update once the level state
    /// leaves InProgress and the pointer is pressed.
    /// </summary>
    public static void ShowGameOverUI()
    {
		if (m_GUI && m_GUI.m_GameOverPanel)
		{
			m_GUI.m_GameOverPanel.SetActive(true);
		}
    }

	public static void ShowVictoryUI()
	{
		if (m_GUI && m_GUI.m_VictoryPanel)
		{
			m_GUI.m_VictoryPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Slides the wave warning in and starts an 8 second countdown that Update uses to slide it
	/// out. Nothing is shown during the prologue.
	/// </summary>
	public static void ShowIncomingWaveUI(int numEnemies, string prefabName)
	{
		if(m_GUI && m_GUI.m_IncomingWavePanel && !LevelManager.IsPrologue())
		{
			m_GUI.m_IncomingWavePanel.SetActive(true);
			m_GUI.m_IncomingWaveTimer = 8.0f;
			Animator animator = m_GUI.m_IncomingWavePanel.GetComponent<Animator>();
			if(animator)
			{
				animator.Play("ui_incomingSlideDown");
			}
			
			if(m_GUI.m_IncomingWaveText && m_GUI.m_IncomingWaveTextVal)
			{
				string text;
				// Each known enemy prefab name maps to a label and an enemy image index. Scouts
				// and stealth fighters share image 0, and any unrecognised name shows "Unknowns"
				// with image 0.
				if (prefabName == "EnemyFighter")
                {
                    text = "Scouts";
					m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[0];
                }
				else if(prefabName == "EnemyFrigate")
                {
                    text = "Frigates";
					m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[2];
                }
                else if (prefabName == "EnemyDestroyer")
                {
                    text = "Destroyers";
                    m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[1];
                }
                else if (prefabName == "EnemyStealthFighter")
                {
                    text = "Stealth Fighters";
                    m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[0];
                }
                else if (prefabName == "EnemyBattleship")
                {
                    text = "Battleships";
                    m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[3];
                }
                else if (prefabName == "EnemyMothership")
                {
                    text = "Motherships";
                    m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[4];
                }
                else
				{
                    m_GUI.m_IncomingWaveIcon.sprite = m_GUI.m_EnemyImage[0];
                    text = "Unknowns";
				}
                m_GUI.m_IncomingWaveText.text = text;
                // Rich-text tags style the count. For 5 enemies the text holds the number 5
                // followed by a small "X".
                m_GUI.m_IncomingWaveTextVal.text = "<color=#FFFFFFFF>" + numEnemies + "</color> <size=16>X</size>";
			}
		}
	}

	/// <summary>
	/// Returns the arrow inactive and parented under the world UI root, so the caller positions it
	/// and activates it. It returns null when there is no manager or no arrow prefab.
	/// </summary>
	public static GameObject SpawnUIArrowObject()
	{
		if (m_GUI && m_GUI.m_UIArrowPrefab)
		{
			GameObject arrow = Instantiate(m_GUI.m_UIArrowPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			
			if (arrow)
			{
				// SetParent keeps the world position by default, so local position and scale are
				// reset afterwards to place the arrow at the parent's origin at unit scale.
				arrow.transform.SetParent(m_GUI.m_SpawnedWorldUIParent);
				RectTransform rectTransform = arrow.GetComponent<RectTransform>();
				rectTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				arrow.SetActive(false);
				
				return arrow;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// All three bar prefabs must be assigned even though only one is used; if any is missing the
	/// method returns null.
	/// </summary>
	public static GameObject SpawnUIBar(UIBar.Type barType)
	{
		if (m_GUI && m_GUI.m_UIBarPrefab && m_GUI.m_UIBarTimerPrefab && m_GUI.m_UIBarResourcePrefab)
		{
			GameObject bar = null;
			if (barType == UIBar.Type.Timer)
			{
				bar = Instantiate(m_GUI.m_UIBarTimerPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			}
			else if (barType == UIBar.Type.Resource)
			{
				bar = Instantiate(m_GUI.m_UIBarResourcePrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			}
			else if(barType == UIBar.Type.Default)
			{
				bar = Instantiate(m_GUI.m_UIBarPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			}
			else
			{
				// A bar type without a matching branch logs an error, creates nothing and falls
				// through to return null.
				Debug.LogError("Unhandled UIBar type: " + barType);
			}
				
			if (bar)
			{
				// As with the arrow, local position, scale and rotation are reset after parenting
				// so the bar starts at the parent's origin.
				bar.transform.SetParent(m_GUI.m_SpawnedWorldUIParent);
				RectTransform rectTransform = bar.GetComponent<RectTransform>();
				rectTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				rectTransform.localRotation = Quaternion.identity;
				
				return bar;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Shows the dialog panel and passes the text to the dialog display. In the prologue the panel
	/// is first centred and moved 116 units down from the centre.
	/// </summary>
	public static void ShowDialog(string dialogText)
	{
        if (m_GUI && m_GUI.m_DialogPanel)
        {
			if(LevelManager.IsPrologue())
			{
				m_GUI.m_DialogPanel.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
				m_GUI.m_DialogPanel.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
				m_GUI.m_DialogPanel.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, -116.0f, 0.0f);
			}

			m_GUI.m_DialogPanel.SetActive(true);
			if(m_GUI.m_DialogText)
			{
				m_GUI.m_DialogText.ShowPage(dialogText);
			}
        }
	}

	public static void HideDialog()
    {
		if (m_GUI && m_GUI.m_DialogPanel)
		{
			m_GUI.m_DialogPanel.SetActive(false);
		}
    }

	/// <summary>
	/// Calls UpdateObjectiveGoal right away so the goal line matches the new objective without
	/// waiting for the next Update.
	/// </summary>
	public static void ShowObjective(string objectiveText)
	{
		if(m_GUI && m_GUI.m_ObjectivePanel)
		{
			m_GUI.m_ObjectivePanel.SetActive(true);
			if(m_GUI.m_ObjectiveText)
			{
				m_GUI.m_ObjectiveText.text = objectiveText;
			}

			m_GUI.UpdateObjectiveGoal();
		}
	}

	public static void HideObjective()
	{
		if(m_GUI && m_GUI.m_ObjectivePanel)
		{
			m_GUI.m_ObjectivePanel.SetActive(false);
		}
	}

	public static void ShowPauseMenu()
	{
		if(m_GUI && m_GUI.m_PauseMenuPanel)
		{
			m_GUI.m_PauseMenuPanel.SetActive(true);
		}
	}

	public static void HidePauseMenu()
	{
		if(m_GUI && m_GUI.m_PauseMenuPanel)
		{
			m_GUI.m_PauseMenuPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the manager's own array, not a copy, so changes made by the caller affect the build
	/// bar. Returns null when no manager exists.
	/// </summary>
	public static GameObject[] GetBuildBarObjects()
	{
		if (m_GUI)
		{
			return m_GUI.m_BuildBarObjects;
		}
		return null;
	}

    /// <summary>
    /// Restarts the ping from the beginning and turns emission on, which Awake left off.
    /// </summary>
    public static void TriggerAlertPing()
    {
        if (m_GUI && m_GUI.m_AlertPing)
        {
            var emission = m_GUI.m_AlertPing.emission;

            m_GUI.m_AlertPing.Simulate(0, true, true); // reset safely
            emission.enabled = true;
            m_GUI.m_AlertPing.Play();
        }
	}
    
	/// <summary>
	/// Static so any menu or dialog can play the select sound without a reference to the manager.
	/// </summary>
	public static void PlayUIAudioSelect()
	{
        if (m_GUI && m_GUI.m_UIAudioSelect)
        {
            m_GUI.m_UIAudioSelect.Play();
        }
    }
	public static void PlayUIAudioBack()
	{
		if (m_GUI && m_GUI.m_UIAudioBack)
		{
			m_GUI.m_UIAudioBack.Play();
		}
	}

	/// <summary>
	/// The coroutine runs on the manager's own MonoBehaviour, so it stops if the manager is
	/// disabled or destroyed.
	/// </summary>
	public static void RevealAndFlashPowerControlButtons()
	{
		if (m_GUI != null)
		{
			m_GUI.StartCoroutine(m_GUI.CoroutineRevealAndFlashPowerControlButtons());
		}
	}

	/// <summary>
	/// Toggles both power buttons five times, 0.5 seconds apart. They start hidden and the first
	/// toggle happens on the first frame, so the sequence is on, off, on, off, on and the buttons
	/// end visible after about 2 seconds.
	/// </summary>
	IEnumerator CoroutineRevealAndFlashPowerControlButtons()
	{
		// Starting at 0 makes the first toggle fire immediately.
		float time = 0.0f;
		float flashTime = 0.5f;
		int flashCount = 5;
		bool bActive = false;

		while(flashCount > 0)
		{
			// Unscaled time keeps the flashing going while the game is paused or slowed.
			time -= Time.unscaledDeltaTime;
			if(time <= 0.0f)
			{
				// Adding the interval instead of resetting to it carries over any overshoot, so
				// the flashes stay evenly spaced.
				time += flashTime;

				bActive = !bActive;

				if (m_MinerPowerButton != null)
				{
					m_MinerPowerButton.SetActive(bActive);
				}
	
				if (m_ConstructPowerButton != null)
				{
					m_ConstructPowerButton.SetActive(bActive);
				}

				flashCount--;
			}

			yield return null;
		}
	}

    /// <summary>
    /// Toggles the energy boost confirmation panel. When it opens, its button is enabled only if
    /// the player's gems cover the energy boost cost.
    /// </summary>
    public void ConfirmBoostPanel()
    {
        if (m_GUI)
        {
            if (m_GUI.m_ConfirmBoostPanel.activeSelf)
            {
                m_GUI.m_ConfirmBoostPanel.SetActive(false);
            }
            else
            {
                m_GUI.m_ConfirmBoostPanel.SetActive(true);
                Button confirmButton = m_GUI.m_ConfirmBoostPanel.GetComponent<Button>();
                if(confirmButton)
                {
                    confirmButton.interactable = (PersistentDataManager.GetData().SpaceGemsGet() >= GlobalDefines.GEM_BOOST_STATION_ENERGY_CHARGE_COST);
                }
            }
        }
    }

    /// <summary>
    /// Works like ConfirmBoostPanel, checking gems against the invulnerability cost instead.
    /// </summary>
    public void ConfirmBoostShieldPanel()
    {
        if (m_GUI)
        {
            if (m_GUI.m_ConfirmBoostShieldPanel.activeSelf)
            {
                m_GUI.m_ConfirmBoostShieldPanel.SetActive(false);
            }
            else
            {
                m_GUI.m_ConfirmBoostShieldPanel.SetActive(true);
                Button confirmButton = m_GUI.m_ConfirmBoostShieldPanel.GetComponent<Button>();
                if (confirmButton)
                {
                    confirmButton.interactable = (PersistentDataManager.GetData().SpaceGemsGet() >= GlobalDefines.GEM_INVULNERABILITY_COST);
                }
            }
        }
    }

	/// <summary>
	/// Toggles the structure info panel. While it is showing, UpdateSelectedObjectUI fills it and
	/// attaches it to the current context panel, and DeselectObjects hides it.
	/// </summary>
	public void StructureInfoPanel()
	{
		if (m_GUI)
		{
			if (m_GUI.m_StructureInfoPanel.activeSelf)
			{
				m_GUI.m_StructureInfoPanel.SetActive(false);
			}
			else
			{
				m_GUI.m_StructureInfoPanel.SetActive(true);
			}
		}
	}
	#endregion
}
