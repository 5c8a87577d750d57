/*
 * Builds the whole main-menu scene in code, with no scene file. Build first creates the global
 * managers and the camera. It then adds an event system so UI clicks are delivered, and the
 * online-services object. After that it builds one canvas per screen and hands the menu, level
 * select, battle report and engineering bay roots to FrontendManager. Each screen method makes its
 * canvas, adds that screen's controller component, stores child texts, images and buttons in the
 * controller's public fields, and binds each button to a controller method. Globals and Camera are
 * public because LevelScene reuses them, and OpenAnimationEvent sends a canvas's Finished event
 * after a fixed delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The Frontend scene: global managers, the main menu, navigation bar, level select, battle report,
// shop, daily quests, timed reward and engineering bay, with each button bound to its handler.
public static class FrontendScene
{
	/// <summary>
	/// Globals runs first so the global managers exist before any screen is made. MainMenu,
	/// LevelSelect, BattleReport and EngineeringBay return canvas roots for FrontendManager's
	/// fields. NavigationBar, Shop, DailyQuests and TimedReward keep their own controller
	/// components and return nothing.
	/// </summary>
	public static void Build()
	{
		Globals();
		Camera();
		// UI buttons and sliders receive pointer input only when an EventSystem is in the scene.
		Kit.Add<EventSystem>(Kit.Obj("EventSystem"));
		// The online-services manager and its platform component are added to one shared object.
		GameObject sparks = Kit.Obj("GameSparksManager");
		Kit.Add<GameSparksManager>(sparks);
		Kit.Add<GameSparks.Platforms.GameSparksUnity>(sparks);

		GameObject fe = Kit.Obj("FrontendManager");
		FrontendManager manager = Kit.Add<FrontendManager>(fe);
		manager.m_MainMenu = MainMenu();
		NavigationBar();
		manager.m_LevelSelect = LevelSelect();
		manager.m_BattleReport = BattleReport();
		manager.m_EngineeringBay = EngineeringBay();
		// The unlock sound's AudioSource is on the manager's own object, not on a child.
		manager.m_UnlockSound = Kit.Add<AudioSource>(fe);
		Shop();
		DailyQuests();
		TimedReward();
	}

	// The objects kept across scenes; a later copy destroys itself (GlobalGameManager.Awake).
	public static void Globals()
	{
		GameObject global = Kit.Obj("GlobalGameManager");
		Kit.Add<GlobalGameManager>(global);
		// A fresh mixer with Music, SoundFX and Voice groups under Master goes into
		// GlobalAudioMixerManager's m_MasterAudioMixer field. The volume sliders of both scenes
		// call that class's static setters.
		AudioMixer mixer = new AudioMixer();
		mixer.AddGroup("Master/Music");
		mixer.AddGroup("Master/SoundFX");
		mixer.AddGroup("Master/Voice");
		Kit.Add<GlobalAudioMixerManager>(global).m_MasterAudioMixer = mixer;
		GlobalMusicManager music = Kit.Add<GlobalMusicManager>(global);
		// The two music sources are children of the global object, so they go with it when it is
		// kept across scenes.
		music.m_FrontendMusic = Kit.Add<AudioSource>(Kit.Obj("FrontendMusic", global));
		music.m_IngameMusic = Kit.Add<AudioSource>(Kit.Obj("IngameMusic", global));
		Kit.Add<GlobalFullscreenFader>(global);
	}

	public static Camera Camera()
	{
		// The camera is placed 40 units back on the z axis. LevelScene.Camera moves and turns it
		// afterwards.
		GameObject go = Kit.Obj("Main Camera", null, new Vector3(0f, 0f, -40f));
		// The MainCamera tag is what Camera.main looks up.
		go.tag = "MainCamera";
		return Kit.Add<Camera>(go);
	}

	/// <summary>
	/// Returns the canvas root. The quit, achievements and achievements-reset buttons are kept in
	/// MainMenuCanvas fields; the other buttons are only bound to their handlers.
	/// </summary>
	static GameObject MainMenu()
	{
		GameObject root = Kit.Canvas("MainMenuCanvas");
		MainMenuCanvas menu = Kit.Add<MainMenuCanvas>(root);
		menu.m_VersionText = Kit.Text("VersionText", root);
		menu.m_SocialText = Kit.Text("SocialText", root);
		Kit.Button("CampaignButton", root, menu.ClickedCampaignBtn);
		Kit.Button("OptionsButton", root, menu.ClickedOptionsBtn);
		Kit.Button("CreditsButton", root, menu.ClickedCreditsButton);
		menu.m_QuitButton = Kit.Button("QuitButton", root, menu.ClickedQuitBtn);
		menu.m_AchievementsButton = Kit.Button("AchievementsButton", root, menu.ClickedSocialAchievementsBtn);
		menu.m_AchievementsResetButton = Kit.Button("AchievementsResetButton", root, menu.ClickedSocialResetAchievementsBtn);

		menu.m_ServerInfoPanel = Kit.UI("ServerInfoPanel", root);
		menu.m_ServerInfoText = Kit.Text("NewsText", menu.m_ServerInfoPanel);
		// The ticker sits on the news text's own object and scrolls at a speed of 60.
		Kit.Add<NewsFeedTicker>(menu.m_ServerInfoText.gameObject).scrollSpeed = 60f;

		GameObject options = menu.m_OptionsPanel = Kit.UI("OptionsPanel", root);
		// The mixer takes decibels: the sliders run from -80 (silent) to 0 (full).
		foreach (Slider slider in new[] { Kit.Slider("MusicSlider", options, GlobalAudioMixerManager.SetGlobalMusicVolume, 0f),
			Kit.Slider("SFXSlider", options, GlobalAudioMixerManager.SetGlobalSFXVolume, 0f),
			Kit.Slider("VoiceSlider", options, GlobalAudioMixerManager.SetGlobalVoiceVolume, 0f) })
		{
			slider.minValue = -80f;
			slider.maxValue = 0f;
		}
		// Closing the options panel calls ClickedOptionsBtn, the same handler that OptionsButton
		// uses.
		Kit.Button("CloseButton", options, menu.ClickedOptionsBtn);

		menu.m_CreditsPanel = Kit.UI("CreditsPanel", root);
		Kit.Add<CreditsPanel>(Kit.Text("CreditsText", menu.m_CreditsPanel, "Credits").gameObject).scrollSpeed = 40f;
		// Closing the credits calls ClickedCreditsButton, the same handler that CreditsButton
		// uses.
		Kit.Button("CloseButton", menu.m_CreditsPanel, menu.ClickedCreditsButton);

		// Each debug button is bound directly to a MainMenuCanvas handler, and none of them is
		// stored in a field.
		GameObject debug = menu.m_DebugPanel = Kit.UI("DebugPanel", root);
		Kit.Button("ShowAdButton", debug, menu.ClickedShowAdButton);
		Kit.Button("ShowAdRewardButton", debug, menu.ClickedShowAdRewardButton);
		Kit.Button("ResetDataButton", debug, menu.ClickedResetDataButton);
		Kit.Button("TestNotificationButton", debug, menu.ClickedTestNotificationButton);
		Kit.Button("TestCommsButton", debug, menu.ClickedTestComms);
		Kit.Button("UnlockEverythingButton", debug, menu.ClickedUnlockEverything);
		return root;
	}

	static void NavigationBar()
	{
		// NavigationCanvas keeps the tab buttons as GameObjects (the .gameObject of each Button),
		// plus the currency texts, the timed-reward badge and the active marker. The back button
		// and the engineering bay badge's text are built but stored in no field.
		GameObject root = Kit.Canvas("NavigationCanvas");
		NavigationCanvas nav = Kit.Add<NavigationCanvas>(root);
		GameObject panel = nav.m_NavPanel = Kit.UI("Panel", root);
		Kit.Text("Text", Kit.UI("EngineeringBayBadge", panel));
		nav.m_TimedRewardButton = Kit.Button("TimedRewardButton", panel, nav.ClickedTimedRewardBtn).gameObject;
		nav.m_TimedRewardBadge = Kit.UI("TimedRewardBadge", panel);
		nav.m_DailyQuestButton = Kit.Button("DailyQuestButton", panel, nav.ClickedQuestsBtn).gameObject;
		nav.m_ShopButton = Kit.Button("ShopButton", panel, nav.ClickedShopBtn).gameObject;
		nav.m_StarMapButton = Kit.Button("StarMapButton", panel, nav.ClickedLevelSelectBtn).gameObject;
		nav.m_EngineeringButton = Kit.Button("EngineeringButton", panel, nav.ClickedEngineeringBayBtn).gameObject;
		Kit.Button("BackButton", panel, nav.ClickedBackBtn);
		nav.m_BucksAmountText = Kit.Text("BucksAmountText", panel);
		nav.m_GemsAmountText = Kit.Text("GemsAmountText", panel);
		nav.m_ActiveMarker = Kit.UI("ActiveMarker", panel);
	}

	static GameObject LevelSelect()
	{
		GameObject root = Kit.Canvas("LevelSelectCanvas");
		LevelSelectCanvas ls = Kit.Add<LevelSelectCanvas>(root);
		GameObject content = ls.m_LevelSelectContentView = Kit.UI("Content", root);
		// The prologue is started as campaign level 0, through the same handler as the numbered
		// levels.
		ls.m_PrologueButton = Kit.Button("PrologueButton", content, () => ls.ClickedCampaignLevelStartBtn(0)).gameObject;
		ls.m_IntroButton = Kit.Button("IntroButton", content, ls.ClickedIntroButton).gameObject;
		// Levels run from 1 to CAMPAIGN_NUM_LEVELS inclusive, giving objects named Level1Button,
		// Level1_unlocked and so on.
		for (int i = 1; i <= GlobalDefines.CAMPAIGN_NUM_LEVELS; i++)
		{
			// The copy is needed because a C# for-loop variable is one variable shared by every
			// iteration. A lambda that captured i would read its value after the loop,
			// CAMPAIGN_NUM_LEVELS + 1, for every button. With the copy, Level3Button calls
			// ClickedCampaignLevelStartBtn(3).
			int level = i;
			Kit.Button("Level" + i + "Button", content, () => ls.ClickedCampaignLevelStartBtn(level));
			Kit.UI("Level" + i + "_unlocked", content);
		}
		for (int i = 1; i <= GlobalDefines.ENDLESS_NUM_LEVELS; i++)
		{
			// This uses the same per-iteration copy as the campaign loop, running 1 to
			// ENDLESS_NUM_LEVELS. Each endless button also gets a bestPercent/Text child.
			int map = i;
			GameObject endless = Kit.Button("Endless" + i + "Button", content, () => ls.ClickedEndlessLevelStartBtn(map)).gameObject;
			Kit.PathText(endless, "bestPercent/Text");
			Kit.UI("Endless" + i + "_unlocked", content);
		}
		ls.m_ActiveMarker = Kit.UI("ActiveMarker", content);

		GameObject details = ls.m_LevelDetailsPanel = Kit.UI("LevelDetailsPanel", root);
		Kit.PathText(details, "titleBG/levelNameText");
		Kit.Text("levelDescriptionText", details);
		ls.m_PlayButton = Kit.Button("PlayButton", details, ls.ClickedLevelStartBtn).gameObject;
		// The Play and Buy buttons both call ClickedLevelStartBtn.
		ls.m_BuyButton = Kit.Button("BuyButton", details, ls.ClickedLevelStartBtn).gameObject;
		Kit.Text("price", ls.m_BuyButton);
		ls.m_RewardPanel = Kit.UI("RewardPanel", details);
		ls.m_LevelRewardIcon = Kit.Image("RewardIcon", ls.m_RewardPanel);
		ls.m_LevelRewardName = Kit.Text("RewardName", ls.m_RewardPanel);
		ls.m_EndlessModePanel = Kit.UI("EndlessModePanel", details);
		// The protect toggle has no change handler, and only its GameObject is stored.
		ls.m_ProtectButton = Kit.Toggle("ProtectToggle", ls.m_EndlessModePanel, null).gameObject;

		ls.m_DifficultyPanelButton = Kit.Button("DifficultyPanelButton", root, ls.ClickedDifficultyPanelBtn).gameObject;
		Kit.Text("Text", ls.m_DifficultyPanelButton);
		GameObject difficulty = ls.m_DifficultyPanel = Kit.UI("DifficultyPanel", root);
		// The difficulty indexes are 0 to 3 in this order. m_DifficultyProgressImage is sized from
		// names so its slots line up with the buttons; for example, slot 2 holds the Hard button's
		// progress image.
		string[] names = { "Easy", "Normal", "Hard", "Psycho" };
		ls.m_DifficultyProgressImage = new Image[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Each button gets its own copied index, so HardDifficultyButton calls
			// ClickedDifficultyLevelButton(2).
			int index = i;
			GameObject button = Kit.Button(names[i] + "DifficultyButton", difficulty, () => ls.ClickedDifficultyLevelButton(index)).gameObject;
			Kit.UI("selected", button);
			Kit.UI("locked", button);
			ls.m_DifficultyProgressImage[i] = Kit.Image("progress", button);
		}

		GameObject buy = ls.m_BuyLevelPanel = Kit.UI("BuyLevelPanel", root);
		Kit.PathText(buy, "panelFrame/LevelNameText");
		Kit.Button("BucksBuyBtn", Kit.Path(buy, "panelFrame"), ls.BuyLevelPanelClickedBucksBuyBtn);
		// The path puts this text under the BucksBuyBtn made on the line above.
		Kit.PathText(buy, "panelFrame/BucksBuyBtn/BucksBuyTxt");
		Kit.Button("CampaignBuyBtn", Kit.Path(buy, "panelFrame"), ls.BuyLevelPanelClickedCampaignBuyBtn);
		Kit.Button("CancelBtn", Kit.Path(buy, "panelFrame"), ls.BuyLevelPanelClickedCancelBtn);

		GameObject requirement = ls.m_LevelRequirementPanel = Kit.UI("LevelRequirementPanel", root);
		Kit.PathText(requirement, "panelFrame/MissingItemText");
		Kit.Image("MissingItemIcon", Kit.Path(requirement, "panelFrame"));
		Kit.Button("OKBtn", Kit.Path(requirement, "panelFrame"), ls.LevelRequirementPanelClickedOKBtn);

		ls.m_LockedDifficultyPanel = Kit.UI("LockedDifficultyPanel", root);
		Kit.Button("OKBtn", ls.m_LockedDifficultyPanel, ls.LockedDifficultyPanelClickedOKBtn);

		// Only the watch-ad button's label is kept, in m_WatchRewardAdButtonText.
		ls.m_WatchRewardAdButtonText = Kit.Text("Text", Kit.Button("WatchAdButton", root, ls.ClickedWatchAdBtn).gameObject);
		Kit.Button("OnlineGameButton", root, ls.ClickedOnlineGameBtn);
		ls.m_OnlineGamePanel = OnlinePanel(root);
		return root;
	}

	static GameObject OnlinePanel(GameObject parent)
	{
		// OnlineGamePanel sits on the panel itself. Its five info labels go under InfoPanel and
		// its three sector labels under SectorPanel, and the three buttons are bound to its
		// methods.
		GameObject panel = Kit.UI("OnlineGamePanel", parent);
		OnlineGamePanel online = Kit.Add<OnlineGamePanel>(panel);
		foreach (string label in new[] { "ConnectedLabel", "PlayerAuthenticatedLabel", "PlayerGameCenterLabel", "PlayerNameLabel", "PlayerIDLabel" })
		{
			Kit.PathText(panel, "InfoPanel/" + label);
		}
		foreach (string label in new[] { "NameLabel", "CrystalLabel", "OwnedPlayerLabel" })
		{
			Kit.PathText(panel, "SectorPanel/" + label);
		}
		Kit.Button("BackButton", panel, online.BackButtonPressed);
		Kit.Button("FindSectorButton", panel, online.FindSectorButtonPressed);
		Kit.Button("PlayButton", panel, online.PlayButtonPressed);
		return panel;
	}

	/// <summary>
	/// Builds the results panel with its unlock and mined-percent sub-panels, plus a separate
	/// campaign-complete panel on the same canvas. Texts reached by path are built but not stored.
	/// </summary>
	static GameObject BattleReport()
	{
		GameObject root = Kit.Canvas("BattleReportCanvas");
		BattleReportCanvas report = Kit.Add<BattleReportCanvas>(root);
		GameObject panel = Kit.UI("Panel", root);
		report.m_OKButton = Kit.Button("OKButton", panel, report.ClickedBackBtn).gameObject;
		report.m_UnlockPanel = Kit.UI("UnlockPanel", panel);
		report.m_UnlockText = Kit.Text("UnlockText", report.m_UnlockPanel);
		report.m_UnlockImage = Kit.Image("UnlockImage", report.m_UnlockPanel);
		report.m_UnlockRewardText = Kit.Text("UnlockRewardText", report.m_UnlockPanel);
		report.m_UnlockWeaponImage = Kit.UI("UnlockWeaponImage", report.m_UnlockPanel);
		report.m_MinedPercentPanel = Kit.UI("MinedPercentPanel", panel);
		report.m_MinedPercentText = Kit.Text("MinedPercentText", report.m_MinedPercentPanel);
		report.m_BestMinedPercentText = Kit.Text("BestMinedPercentText", report.m_MinedPercentPanel);
		report.m_NewBestLabel = Kit.UI("NewBestLabel", report.m_MinedPercentPanel);
		report.m_SummaryCrystalMinedText = Kit.Text("CrystalMinedText", panel);
		report.m_SummaryEnemiesKilledText = Kit.Text("EnemiesKilledText", panel);
		report.m_SummarTimeSurvivedText = Kit.Text("TimeSurvivedText", panel);
		// statusBlock is made before the path list, which then places a Text under it.
		Kit.Image("statusBlock", Kit.Path(panel, "MainPanel/Panel"));
		foreach (string path in new[] { "MainPanel/Panel/statusBlock/Text", "MainPanel/Panel/titleBar/levelTitle", "statsRewards/RewardBucksText",
			"statsRewards/RewardBucksBonusText", "statsBucks/BucksText", "statsRewardGems/RewardGemsText", "statsGems/GemsText" })
		{
			Kit.PathText(panel, path);
		}
		GameObject complete = report.m_CampaignCompletePanel = Kit.UI("CampaignCompletePanel", root);
		report.m_CampaignCompleteOKButton = Kit.Button("OKButton", complete, report.ClickedCampaignCompleteOKBtn).gameObject;
		report.m_CampaignDifficultyCompleteText = Kit.Text("DifficultyCompleteText", complete);
		report.m_CampaignBonusText = Kit.Text("BonusText", complete);
		report.m_CampaignBonusTotalText = Kit.Text("BonusTotalText", complete);
		return root;
	}

	static GameObject EngineeringBay()
	{
		GameObject root = Kit.Canvas("EngineeringBayCanvas");
		EngineeringBayCanvas bay = Kit.Add<EngineeringBayCanvas>(root);
		GameObject items = Kit.UI("Items", root);
		// There are thirteen item buttons and six upgrade rows, both fixed sizes, and none of
		// these buttons is given a click handler here.
		bay.m_ItemButtons = new Button[13];
		for (int i = 0; i < bay.m_ItemButtons.Length; i++)
		{
			bay.m_ItemButtons[i] = Kit.Button("Item" + i, items, null);
			Kit.Text("Text", bay.m_ItemButtons[i].gameObject);
		}
		GameObject panel = Kit.UI("ItemPanel", root);
		bay.m_ItemNameText = Kit.Text("NameText", panel);
		bay.m_ItemIcon = Kit.Image("Icon", panel);
		bay.m_PriceText = Kit.Text("PriceText", panel);
		bay.m_BuyButton = Kit.Button("BuyButton", panel, null);
		bay.m_UpgradeRows = new GameObject[6];
		for (int i = 0; i < bay.m_UpgradeRows.Length; i++)
		{
			GameObject row = bay.m_UpgradeRows[i] = Kit.UI("Upgrade" + i, panel);
			Kit.Text("Name", row);
			Kit.Text("Level", row);
			Kit.Text("Text", Kit.Button("UpgradeBtn", row, null).gameObject);
		}
		return root;
	}

	static void Shop()
	{
		// Unlike the other screens, the shop's controller sits on a plain object. Its canvas is a
		// child of that object and is found again by path on the next line.
		GameObject root = Kit.Obj("ShopManager");
		ShopManager shop = Kit.Add<ShopManager>(root);
		Kit.Image("backgroundBG", Kit.Canvas("ShopCanvas", root));
		GameObject canvas = Kit.Path(root, "ShopCanvas");

		GameObject main = Kit.UI("ShopMainPanel", canvas);
		ShopMainPanel mainPanel = Kit.Add<ShopMainPanel>(main);
		// One buy button is made per gem pack. The four arrays share the pack count, so index i in
		// each refers to the same pack.
		int packs = IAPProductDefinitions.SpaceGemGetNumPacks();
		mainPanel.m_GemPackSizes = new Text[packs];
		mainPanel.m_GemPackPrices = new Text[packs];
		mainPanel.m_GemPackBonuses = new Text[packs];
		mainPanel.m_ServerBonusPanels = new GameObject[packs];
		for (int i = 0; i < packs; i++)
		{
			int pack = i;
			// pack is a per-iteration copy, so BuyGems2 calls ClickedBuyGems(2).
			GameObject button = Kit.Button("BuyGems" + i, main, () => mainPanel.ClickedBuyGems(pack)).gameObject;
			mainPanel.m_GemPackSizes[i] = Kit.Text("Size", button);
			mainPanel.m_GemPackPrices[i] = Kit.Text("Price", button);
			mainPanel.m_ServerBonusPanels[i] = Kit.UI("BonusPanel", button);
			mainPanel.m_GemPackBonuses[i] = Kit.Text("Bonus", mainPanel.m_ServerBonusPanels[i]);
		}
		// There are always three sell buttons, whatever the pack count.
		for (int i = 0; i < 3; i++)
		{
			int pack = i;
			Kit.Button("SellGems" + i, main, () => mainPanel.ClickedSellGems(pack));
		}
		mainPanel.m_BuyCampaignPanel = Kit.UI("BuyCampaignPanel", main);
		mainPanel.m_CampaignPrice = Kit.Text("CampaignPrice", mainPanel.m_BuyCampaignPanel);
		Kit.Button("BuyCampaignButton", mainPanel.m_BuyCampaignPanel, mainPanel.ClickedBuyCampaignButton);
		// m_RestorePurchaseButton stays unset: ShopMainPanel.Start destroys the button it names.
		Kit.Button("RestoreButton", main, mainPanel.ClickedRestorePurchases);
		Kit.Button("BackButton", main, mainPanel.ClickedBackBtn);

		// Each of the panels below is a canvas child with its own controller, and its buttons are
		// bound to that controller's methods.
		GameObject progress = Kit.UI("ShopIAPProgressPanel", canvas);
		ShopIAPProgressPanel progressPanel = Kit.Add<ShopIAPProgressPanel>(progress);
		progressPanel.m_ProgressMessageText = Kit.Text("MessageText", progress);
		progressPanel.m_OKButton = Kit.Button("OKButton", progress, progressPanel.OKButtonClicked);

		GameObject outOfBucks = Kit.UI("ShopOutOfBucksPanel", canvas);
		ShopOutOfBucksPanel outPanel = Kit.Add<ShopOutOfBucksPanel>(outOfBucks);
		outPanel.m_RequiredBucksText = Kit.Text("RequiredBucksText", outOfBucks);
		Kit.Button("YesButton", outOfBucks, outPanel.YesButtonClicked);
		Kit.Button("NoButton", outOfBucks, outPanel.NoButtonClicked);

		GameObject buyCampaign = Kit.UI("ShopBuyCampaignPanel", canvas);
		ShopBuyCampaignPanel campaignPanel = Kit.Add<ShopBuyCampaignPanel>(buyCampaign);
		campaignPanel.m_BuyCampaignButtonText = Kit.Text("Text", Kit.Button("BuyButton", buyCampaign, campaignPanel.BuyBtnPressed).gameObject);
		Kit.Button("NoButton", buyCampaign, campaignPanel.NoBtnPressed);

		GameObject confirm = Kit.UI("ShopConfirmationPanel", canvas);
		ShopConfirmationPanel confirmPanel = Kit.Add<ShopConfirmationPanel>(confirm);
		confirmPanel.m_ConfirmationText = Kit.Text("ConfirmationText", confirm);
		Kit.Button("OKButton", confirm, confirmPanel.OKPressed);
		Kit.Button("CancelButton", confirm, confirmPanel.CancelPressed);
	}

	static void DailyQuests()
	{
		GameObject root = Kit.Canvas("DailyQuestCanvas");
		// AnimationEventHandler must be on the same object as OpenAnimationEvent, which finds it
		// with GetComponent when its delay ends.
		DailyQuestCanvas quests = Kit.Add<DailyQuestCanvas>(root);
		Kit.Add<AnimationEventHandler>(root);
		Kit.Add<OpenAnimationEvent>(root);
		quests.m_NoQuestsMessage = Kit.Text("NoQuestsMessage", root, "No quests").gameObject;
		// One panel is made per active quest slot, up to DAILY_QUEST_ACTIVE_NUM_MAX. index is
		// copied per iteration, so each Claim and Cancel button passes its own slot.
		quests.m_QuestPanels = new GameObject[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
		for (int i = 0; i < GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX; i++)
		{
			int index = i;
			GameObject panel = quests.m_QuestPanels[i] = Kit.UI("QuestPanel" + i, root);
			Kit.Button("ClaimBtn", panel, () => quests.ClaimButtonPressed(index));
			Kit.Button("CancelBtn", panel, () => quests.CancelButtonPressed(index));
			Kit.PathText(panel, "titleBG/Name");
			Kit.PathText(panel, "panelBG/Description");
			Kit.PathText(panel, "panelBG/RewardBlock/Reward");
			Kit.PathText(panel, "panelBG/ProgressBlock/Progress");
		}
		Kit.Button("BackButton", root, quests.BackButtonPressed);
	}

	static void TimedReward()
	{
		GameObject root = Kit.Canvas("TimedRewardCanvas");
		TimedRewardCanvas reward = Kit.Add<TimedRewardCanvas>(root);
		// The claim button sits inside the reward panel, while the progress text sits directly on
		// the canvas.
		reward.m_RewardPanel = Kit.UI("RewardPanel", root);
		reward.m_RewardText = Kit.Text("RewardText", reward.m_RewardPanel);
		reward.m_RewardButton = Kit.Button("ClaimButton", reward.m_RewardPanel, reward.ClaimRewardButtonPressed).gameObject;
		reward.m_ProgressText = Kit.Text("ProgressText", root);
		Kit.Button("BackButton", root, reward.BackButtonPressed);
	}
}

// The open animation of a canvas: its last frame sends the Finished event to the canvas's
// AnimationEventHandler, as the animation event of the scene file's clip does.
public class OpenAnimationEvent : MonoBehaviour
{
	/// <summary>
	/// The delay, in seconds, before the Finished event is sent.
	/// </summary>
	public float m_Length = 0.5f;

	/// <summary>
	/// This runs every time the object is enabled, so each opening of the canvas sends one event
	/// after the delay.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		// WaitForSeconds counts scaled time, so the wait stretches as Time.timeScale drops.
		// Deactivating the object before the wait ends stops the coroutine, and no event is sent.
		yield return new WaitForSeconds(m_Length);
		// This throws a NullReferenceException if no AnimationEventHandler is on this object.
		GetComponent<AnimationEventHandler>().SendFinishedEvent();
	}
}
