/*
 * Builds the level scene in code: a regular level, or the opponent variant when online is set.
 * Build makes the prefabs and the shared globals from FrontendScene, then the LevelManager and the
 * camera. Next come the gameplay managers, each given prefab references copied from Prefabs, and
 * last the game UI, whose panels and buttons are wired into GameUIManager's fields and methods.
 * The current level definition is read once, to decide whether a prologue manager is added.
 * AfterBuild is a separate step run once the scene is loaded, and SlideUpAnimationEvent fires a
 * deactivate call by timing the animator's state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

// The Level scene (and Online1, the same scene with the opponent's base): the level's managers with
// their prefabs, the camera with its splines, and the game UI with every panel GameUIManager reads,
// each button bound to its handler. LevelDefinitionManager's current definition decides what the
// managers place.
public static class LevelScene
{
	public static void Build(bool online)
	{
		// Prefabs is built first because every manager and the game UI below read their prefab
		// fields from it.
		Prefabs.Build();
		// Globals is built here too. A scene entered from the frontend therefore keeps the global
		// object it brought along, and the newly made copy removes itself.
		FrontendScene.Globals();
		Kit.Add<EventSystem>(Kit.Obj("EventSystem"));

		// First, so that a scene started without a chosen level sets its test level before the other
		// managers read the definition.
		LevelManager level = Kit.Add<LevelManager>(Kit.Obj("LevelManager"));
		// The test level is Online1 for the online variant and Level1 otherwise.
		level.m_TestLevelName = online ? "Online1" : "Level1";
		level.m_LoadingScreenPrefab = Prefabs.LoadingScreen.GetComponent<LoadingScreen>();
		Camera();

		Kit.Add<AudioManager>(Kit.Obj("AudioManager"));
		Kit.Add<DialogManager>(Kit.Obj("DialogManager"));
		Kit.Add<ObjectiveManager>(Kit.Obj("ObjectiveManager"));
		Kit.Add<ObjectPoolManager>(Kit.Obj("ObjectPoolManager"));
		Kit.Add<ObjectCacheManager>(Kit.Obj("ObjectCacheManager"));
		Kit.Add<PlayerManager>(Kit.Obj("PlayerManager"));
		FX();
		Kit.Add<AsteroidManager>(Kit.Obj("AsteroidManager")).m_AsteroidPrefab = Prefabs.Asteroid;
		// Clone gives each manager its own array, so assigning into it leaves the Prefabs array
		// unchanged. The prefab objects themselves are still shared, because Array.Clone is
		// shallow.
		Kit.Add<StructureManager>(Kit.Obj("StructureManager")).m_StructurePrefabs = (GameObject[])Prefabs.Structures.Clone();
		OutpostManager outposts = Kit.Add<OutpostManager>(Kit.Obj("OutpostManager"));
		outposts.m_FriendlyOutpostPrefab = Prefabs.FriendlyOutpost;
		outposts.m_EnemyOutpostPrefab = Prefabs.EnemyOutpost;
		Kit.Add<EnemyManager>(Kit.Obj("EnemyManager")).m_EnemyPrefabs = (GameObject[])Prefabs.Enemies.Clone();
		// Only the online variant gets the opponent's base and laser defense.
		if (online)
		{
			OpponentManager opponent = Kit.Add<OpponentManager>(Kit.Obj("OpponentManager"));
			opponent.m_OpponentBasePrefab = Prefabs.OpponentBase;
			opponent.m_OpponentLaserDefensePrefab = Prefabs.OpponentLaserDefense;
		}
		// The prologue (campaign 1, level 0) is the level scene with its prologue manager.
		LevelDefinition def = LevelDefinitionManager.GetCurrentLevelDefinition();
		// A null definition skips this check, and the online variant never gets a prologue. For
		// example, campaign 1, level 0 adds the manager, while campaign 1, level 1 does not.
		if (!online && def != null && def.m_GameMode == GameMode.Campaign && def.m_CampaignIndex == 1 && def.m_LevelIndex == 0)
		{
			Kit.Add<PrologueManager>(Kit.Obj("PrologueManager"));
		}
		GameUI();
	}

	// The project's script execution order runs PostEventManager after every other Start, so the
	// structures the managers place in Awake have started (the station is in the power network)
	// before they get PostStart. Scenes.Build adds it once the scene is loaded.
	public static void AfterBuild()
	{
		Kit.Add<PostEventManager>(Kit.Obj("PostEventManager"));
	}

	static void Camera()
	{
		// Reuses the frontend camera, then moves it to (0, -20, -45), looking at the origin.
		Camera cam = FrontendScene.Camera();
		cam.transform.position = new Vector3(0f, -20f, -45f);
		cam.transform.LookAt(Vector3.zero);
		GameCameraController controller = Kit.Add<GameCameraController>(cam.gameObject);
		// The intro spline ends at the camera's resting position and the victory spline starts
		// there, so both moves join the normal view without a jump. Each spline has three nodes.
		controller.m_IntroSpline = Spline("IntroSpline", new Vector3(0f, -80f, -100f), new Vector3(10f, -45f, -70f), cam.transform.position);
		controller.m_VictorySpline = Spline("VictorySpline", cam.transform.position, new Vector3(25f, -35f, -75f), new Vector3(60f, -70f, -120f));
		// The EMP camera is a child of the main camera, so it follows that camera's transform.
		controller.m_EMPCamera = Kit.Add<Camera>(Kit.Obj("EMPCamera", cam.gameObject));
	}

	static Spline Spline(string name, params Vector3[] nodes)
	{
		// Nodes become children named Node0, Node1 and so on, in the order and at the positions
		// given. They all exist before the Spline component is added.
		GameObject go = Kit.Obj(name);
		for (int i = 0; i < nodes.Length; i++)
		{
			Kit.Obj("Node" + i, go, nodes[i]);
		}
		return Kit.Add<Spline>(go);
	}

	static void FX()
	{
		// Each FXManager prefab field is filled from the matching Prefabs entry.
		FXManager fx = Kit.Add<FXManager>(Kit.Obj("FXManager"));
		fx.m_BuildFXPrefab = Prefabs.BuildFX;
		fx.m_CantPlaceObjectPrefab = Prefabs.CantPlace;
		fx.m_CloakFXPrefab = Prefabs.CloakFX;
		fx.m_EMPPrefab = Prefabs.EMP;
		fx.m_ExplosionSmallPrefab = Prefabs.ExplosionSmall;
		fx.m_ExplosionLargePrefab = Prefabs.ExplosionLarge;
		fx.m_FlareFXPrefab = Prefabs.Flare;
		fx.m_HealFXPrefab = Prefabs.HealFX;
		fx.m_LaserImpactFXPrefab = Prefabs.LaserImpact;
		fx.m_MuzzleFlashFXPrefab = Prefabs.MuzzleFlash;
		fx.m_NovaPrefab = Prefabs.Nova;
		fx.m_PowerBoostFXPrefab = Prefabs.PowerBoost;
		fx.m_RadarPingPrefab = Prefabs.RadarPing;
		fx.m_RailImpactFXPrefab = Prefabs.RailImpact;
		fx.m_SmokePlumeFXPrefab = Prefabs.SmokePlume;
		fx.m_SmokeTrailFXPrefab = Prefabs.SmokeTrail;
		fx.m_SpaceGemPickupPrefab = Prefabs.SpaceGem;
		fx.m_StationWarpFXPrefab = Prefabs.StationWarp;
		fx.m_StructureActiveAudioFXPrefab = Prefabs.ActiveAudio;
		fx.m_StructureBuildAudioFXPrefab = Prefabs.BuildAudio;
		fx.m_StructureInvincibilityFXPrefab = Prefabs.Invincibility;
		fx.m_StructureStatusPrefab = Prefabs.Status;
		fx.m_WarpFXPrefab = Prefabs.Warp;
	}

	static UINumberDisplay Number(string name, GameObject parent)
	{
		// Puts a UINumberDisplay on a new Text object; GameUIManager keeps these for the crystal
		// and gem counts.
		return Kit.Add<UINumberDisplay>(Kit.Text(name, parent).gameObject);
	}

	static GameObject Button(string name, GameObject parent, UnityAction onClick)
	{
		// Returns the button's GameObject, since most of GameUIManager's panel fields hold
		// GameObjects.
		return Kit.Button(name, parent, onClick).gameObject;
	}

	// The panel shown over a selected object: name, info button, sell and upgrade with their prices
	// and the upgrade bonuses (the bonus texts' parent is hidden at the maximum level).
	static UISelectedObject ObjectPanel(string name, GameObject canvas, GameUIManager gui, bool sellAndUpgrade)
	{
		// The info button calls gui.StructureInfoPanel. With sellAndUpgrade false, only the name
		// and the info button are made, as for the space station panel.
		GameObject panel = Kit.UI(name, canvas);
		UISelectedObject ui = Kit.Add<UISelectedObject>(panel);
		ui.m_ObjectName = Kit.Text("NameText", panel);
		ui.m_ShowStatsButton = Kit.Button("InfoButton", panel, gui.StructureInfoPanel);
		if (sellAndUpgrade)
		{
			// Each price text is a child of its own button.
			ui.m_SellButton = Kit.Button("SellButton", panel, gui.SelectedObjectPanelSellButtonClicked);
			ui.m_SellPrice = Kit.Text("Price", ui.m_SellButton.gameObject);
			ui.m_UpgradeButton = Kit.Button("UpgradeButton", panel, gui.SelectedObjectPanelUpgradeButtonClicked);
			ui.m_UpgradePrice = Kit.Text("Price", ui.m_UpgradeButton.gameObject);
			GameObject bonus = Kit.UI("Bonus", panel);
			ui.m_BonusRange = Kit.Text("RangeText", bonus);
			ui.m_BonusDamage = Kit.Text("EffectText", bonus);
			Kit.Image("Icon", ui.m_BonusDamage.gameObject);
		}
		return ui;
	}

	static void GameUI()
	{
		GameObject canvas = Kit.Canvas("GameUICanvas");
		GameUIManager gui = Kit.Add<GameUIManager>(canvas);
		// The build bar gets its own copy of the prefab list. m_BuildBarImage has one sprite slot
		// per entry so the indexes match, and the slots start empty.
		gui.m_BuildBarObjects = (GameObject[])Prefabs.BuildBar.Clone();
		gui.m_BuildBarImage = new Sprite[gui.m_BuildBarObjects.Length];
		// There is one sprite slot per EnemyType value below MotherShip, indexed by the enum's
		// integer value.
		gui.m_EnemyImage = new Sprite[(int)EnemyType.MotherShip];
		gui.m_BuildBarButtonPrefab = Prefabs.BuildButton;
		gui.m_UIBarPrefab = Prefabs.Bar;
		gui.m_UIBarTimerPrefab = Prefabs.BarTimer;
		gui.m_UIBarResourcePrefab = Prefabs.BarResource;
		gui.m_SpawnedWorldUIParent = Kit.UI("WorldUI", canvas).transform;
		gui.m_BuildPanel = Kit.UI("BuildPanel", canvas);
		gui.m_BuildPanelFrame = Kit.UI("Frame", gui.m_BuildPanel).transform;

		// crystal and gems, the gem boosts, the power shares of miners and constructions
		GameObject player = gui.m_PlayerPanel = Kit.UI("PlayerPanel", canvas);
		gui.m_PlayerCrystal = Number("CrystalText", player);
		gui.m_PlayerGems = Number("GemsText", player);
		gui.m_BoostEnergyButton = Button("BoostEnergyButton", player, gui.ConfirmBoostPanel);
		gui.m_BoostShieldButton = Button("BoostShieldButton", player, gui.ConfirmBoostShieldPanel);
		gui.m_MinerPowerButton = Button("MinerPowerButton", player, gui.MinerPanelActiveMinersPressed);
		gui.m_ActiveMinerPercent_Fill = Kit.Image("Fill", gui.m_MinerPowerButton);
		gui.m_ConstructPowerButton = Button("ConstructPowerButton", player, gui.ConstructionPercentagePressed);
		gui.m_ActiveConstructionPercent_Fill = Kit.Image("Fill", gui.m_ConstructPowerButton);
		gui.m_SellMinersButton = Button("SellMinersButton", player, gui.MinerPanelSellAllFinishedMiners);
		gui.m_FinishedMiners = Kit.Text("Text", gui.m_SellMinersButton);
		// each confirm panel is its own confirm button
		gui.m_ConfirmBoostPanel = Button("ConfirmBoostPanel", canvas, gui.SpaceStationPanelBoostEnergyChargeClicked);
		// The cancel button calls ConfirmBoostPanel, the same method that BoostEnergyButton calls.
		Kit.Button("CancelButton", gui.m_ConfirmBoostPanel, gui.ConfirmBoostPanel);
		// A second gem display, shown inside the boost confirmation.
		gui.m_PlayerGems2 = Number("GemsText", gui.m_ConfirmBoostPanel);
		gui.m_ConfirmBoostShieldPanel = Button("ConfirmBoostShieldPanel", canvas, gui.SpaceStationPanelBoostShieldClicked);
		Kit.Button("CancelButton", gui.m_ConfirmBoostShieldPanel, gui.ConfirmBoostShieldPanel);

		GameObject vitals = gui.m_VitalsPanel = Kit.UI("VitalsPanel", canvas);
		// The health and power sliders get no change handler.
		gui.m_StationHealth = Kit.Slider("StationHealth", vitals, null);
		gui.m_StationPower = Kit.Slider("StationPower", vitals, null);
		Kit.Button("StationButton", vitals, gui.SpaceStationReturnClicked);
		gui.m_OutpostsVitalsPanel = Kit.UI("OutpostsVitalsPanel", canvas);
		gui.m_OutpostsRemaining = Kit.Text("OutpostsText", gui.m_OutpostsVitalsPanel);

		GameObject system = gui.m_SystemPanel = Kit.UI("SystemPanel", canvas);
		Kit.Button("PauseButton", system, gui.OptionsButtonClicked);
		// The speed button is made without a handler because its label does not exist yet. The
		// listener added next passes that label, which starts as 1x, to TimeButtonClicked.
		GameObject speed = Button("SpeedButton", system, null);
		Text speedLabel = Kit.Text("Text", speed, "1x");
		speed.GetComponent<Button>().onClick.AddListener(() => gui.TimeButtonClicked(speedLabel));
		Kit.Button("HelpButton", system, gui.HelpMenuClicked);

		GameObject pause = gui.m_PauseMenuPanel = Kit.UI("PauseMenuPanel", canvas);
		Kit.Button("ResumeButton", pause, gui.PauseMenuResumeClicked);
		Kit.Button("OptionsButton", pause, gui.PauseMenuOptionsClicked);
		Kit.Button("HelpButton", pause, gui.HelpMenuClicked);
		Kit.Button("QuitButton", pause, gui.PauseMenuQuitClicked);
		GameObject options = gui.m_OptionsPanel = Kit.UI("OptionsPanel", pause);
		// The pause menu's volume sliders call the same mixer setters as the main menu's sliders.
		Kit.Slider("MusicSlider", options, GlobalAudioMixerManager.SetGlobalMusicVolume);
		Kit.Slider("SFXSlider", options, GlobalAudioMixerManager.SetGlobalSFXVolume);
		Kit.Slider("VoiceSlider", options, GlobalAudioMixerManager.SetGlobalVoiceVolume);
		Kit.Button("CloseButton", options, gui.PauseMenuOptionsClicked);
		gui.m_HelpGuidePanel = Kit.UI("HelpGuidePanel", canvas);
		Kit.Button("CloseButton", gui.m_HelpGuidePanel, gui.HelpMenuClicked);

		UISelectedObject selected = ObjectPanel("SelectedObjectPanel", canvas, gui, true);
		gui.m_SelectedObjectPanel = selected.gameObject;
		selected.m_CallCarrierButton = Kit.Button("CallCarrierButton", selected.gameObject, gui.SelectedObjectPanelCallCarrierClicked);
		// Only the power-links text's GameObject is kept.
		gui.m_PowerLinksUsedText = Kit.PathText(selected.gameObject, "PowerLinks/PowerLinksText").gameObject;

		// The station panel has no sell or upgrade controls, only the EMP and Nova buttons.
		UISelectedObject station = ObjectPanel("SpaceStationPanel", canvas, gui, false);
		gui.m_SpaceStationPanel = station.gameObject;
		station.m_EMPButton = Kit.Button("EMPButton", station.gameObject, gui.SpaceStationPanelEMPClicked);
		station.m_NovaButton = Kit.Button("NovaButton", station.gameObject, gui.SpaceStationPanelNovaClicked);

		UISelectedObject shipyard = ObjectPanel("ShipyardPanel", canvas, gui, true);
		gui.m_ShipyardPanel = shipyard.gameObject;
		shipyard.m_BuildFighterButton = Kit.Button("BuildFighterButton", shipyard.gameObject, gui.ShipyardPanelBuildFighterClicked);
		shipyard.m_BuildFighterPrice = Kit.Text("Price", shipyard.m_BuildFighterButton.gameObject);
		shipyard.m_UnitBehaviour = Kit.Text("Text", Button("BehaviourButton", shipyard.gameObject, gui.ShipyardPanelUnitBehaviourButtonClicked));
		shipyard.m_NumFighters = Kit.Text("NumFightersText", shipyard.gameObject);
		shipyard.m_FightersTotal = Kit.Image("FightersTotal", shipyard.gameObject);
		shipyard.m_FightersActive = Kit.Image("FightersActive", shipyard.gameObject);

		GameObject outpost = gui.m_OutpostsPanel = Kit.UI("OutpostsPanel", canvas);
		// The outpost panel adds UISelectedObject directly instead of going through ObjectPanel.
		// It therefore has no name text or info button, only the EMP button and its timer.
		UISelectedObject outpostUI = Kit.Add<UISelectedObject>(outpost);
		outpostUI.m_EMPButton = Kit.Button("EMPButton", outpost, gui.OutpostPanelEMPClicked);
		outpostUI.m_EMPTimer = Kit.Image("EMPTimer", outpost);

		// six rows, one per persistent upgrade of the selected structure
		GameObject info = gui.m_StructureInfoPanel = Kit.UI("StructureInfoPanel", canvas);
		UIStructureInfo rows = Kit.Add<UIStructureInfo>(info);
		// The four arrays have six slots each and are filled together, so index i refers to the
		// same row in every array.
		rows.m_infoBlock = new GameObject[6];
		rows.m_textName = new Text[6];
		rows.m_barValue = new Image[6];
		rows.m_barValueMax = new Image[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject row = rows.m_infoBlock[i] = Kit.UI("Row" + i, info);
			rows.m_textName[i] = Kit.Text("Name", row);
			// BarMax is made before Bar because later siblings draw on top in Unity UI, so the
			// value bar shows over the maximum bar.
			rows.m_barValueMax[i] = Kit.Image("BarMax", row);
			rows.m_barValue[i] = Kit.Image("Bar", row);
		}

		GameObject wave = gui.m_IncomingWavePanel = Kit.UI("IncomingWavePanel", canvas);
		// SlideUpAnimationEvent reads the Animator and DeactivateEvent on this same object, so all
		// three components must be on it together.
		Kit.Add<Animator>(wave);
		Kit.Add<DeactivateEvent>(wave);
		Kit.Add<SlideUpAnimationEvent>(wave);
		gui.m_IncomingWaveText = Kit.Text("Text", wave);
		gui.m_IncomingWaveTextVal = Kit.Text("ValueText", wave);
		gui.m_IncomingWaveIcon = Kit.Image("Icon", wave);

		GameObject dialog = gui.m_DialogPanel = Kit.UI("DialogPanel", canvas);
		// The dialog display sits on the dialog text's own object.
		gui.m_DialogText = Kit.Add<UIDialogDisplay>(Kit.Text("DialogText", dialog).gameObject);
		Kit.Button("DialogButton", dialog, gui.DialogClicked);

		GameObject objective = gui.m_ObjectivePanel = Kit.UI("ObjectivePanel", canvas);
		gui.m_ObjectiveText = Kit.Text("ObjectiveText", objective);
		gui.m_ObjectiveGoalPanel = Kit.UI("GoalPanel", objective);
		gui.m_ObjectiveGoalText = Kit.Text("GoalText", gui.m_ObjectiveGoalPanel);

		gui.m_GameOverPanel = Kit.UI("GameOverPanel", canvas);
		Kit.Text("Text", gui.m_GameOverPanel, "Station destroyed - tap to continue");
		gui.m_VictoryPanel = Kit.UI("VictoryPanel", canvas);
		Kit.Text("Text", gui.m_VictoryPanel, "Victory - tap to continue");
		gui.m_PrologueUI = Kit.Off(Kit.UI("PrologueUI", canvas));
		gui.m_AlertPing = Kit.Add<ParticleSystem>(Kit.UI("AlertPing", canvas));
		gui.m_UIAudioSelect = Kit.Add<AudioSource>(Kit.Obj("UIAudioSelect", canvas));
		gui.m_UIAudioBack = Kit.Add<AudioSource>(Kit.Obj("UIAudioBack", canvas));
		DebugPanel(canvas, gui);
	}

	// The debug panel (debug builds): the build panel and draw menu buttons, the quality level, and the
	// draw menu's toggles of the game UI, the backgrounds (blank placeholders) and the renderers.
	static void DebugPanel(GameObject canvas, GameUIManager gui)
	{
		GameObject panel = gui.m_DebugPanel = Kit.UI("DebugPanel", canvas);
		// DebugCanvas is given the same build panel object as GameUIManager, so its toggle acts on
		// the panel the game UI uses.
		DebugCanvas debug = Kit.Add<DebugCanvas>(panel);
		debug.m_buildpanel = gui.m_BuildPanel;
		debug.m_qualityText = Kit.Text("QualityText", panel);
		debug.m_bg = Kit.Obj("Background");
		debug.m_bgAsteroids = Kit.Obj("BackgroundAsteroids");
		debug.m_bgSpace = Kit.Obj("BackgroundSpace");
		Kit.Button("BuildPanelButton", panel, debug.ToggleBuildPanelBtnPressed);
		Kit.Button("DrawMenuButton", panel, debug.ToggleDrawMenuBtnPressed);
		GameObject draw = debug.m_DebugDrawPanel = Kit.UI("DrawPanel", panel);
		Kit.Button("UIButton", draw, debug.DrawMenuToggleUI);
		Kit.Button("BackgroundButton", draw, debug.DrawMenuToggleBackground);
		Kit.Button("BGAsteroidsButton", draw, debug.DrawMenuToggleBGAsteroids);
		Kit.Button("BGSpaceButton", draw, debug.DrawMenuToggleBGSpace);
		Kit.Button("MeshesButton", draw, debug.DrawMenuToggleMeshes);
		Kit.Button("StructuresButton", draw, debug.DrawMenuToggleStructures);
		Kit.Button("EnemiesButton", draw, debug.DrawMenuToggleEnemies);
		Kit.Button("VectrosityButton", draw, debug.DrawMenuToggleVectrosity);
		Kit.Button("AsteroidsButton", draw, debug.DrawMenuToggleAsteroids);
	}
}

// The incoming-wave panel's slide-up clip: its last frame calls animationEventDeactivate, as the
// animation event of the scene file's clip does.
public class SlideUpAnimationEvent : MonoBehaviour
{
	/// <summary>
	/// The number of seconds the slide-up state must last before the deactivate call.
	/// </summary>
	public float m_Length = 0.5f;
	protected float m_Time;

	void Update()
	{
		// m_Time resets whenever layer 0 is in any other state and counts up while it is in
		// ui_incomingSlideUp. At 60 frames a second, about 30 frames pass before the default 0.5
		// is reached.
		if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ui_incomingSlideUp"))
		{
			m_Time = 0f;
		}
		else if ((m_Time += Time.deltaTime) >= m_Length)
		{
			// m_Time is not reset here; it resets only when the animator leaves the slide-up
			// state.
			GetComponent<DeactivateEvent>().animationEventDeactivate();
		}
	}
}
