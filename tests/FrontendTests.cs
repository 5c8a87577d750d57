/*
 * Plays the game's frontend through HostRun. A test writes a hand-built JSON save to the host's
 * SavePath, passes a list of console commands (click, text, active, where, slide, toggle, wait,
 * data) to Run and gets back one transcript string. Answers are cut out of that transcript by the
 * command text that produced them, so a command run twice is told apart by its run index. Many
 * tests also read the save file after Run, which checks that a flow reached disk and not only
 * memory. A second Run on the same host starts from the save the first one left.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The frontend, played through the host from a given save, and the rules it rests on.
public class FrontendTests
{
	/// <summary>
	/// Each prefix ends in a slash so a child name can be appended; TrimEnd('/') turns a prefix
	/// back into the path of the canvas or panel itself, as in "active LevelSelectCanvas".
	/// </summary>
	const string Menu = "MainMenuCanvas/", Select = "LevelSelectCanvas/", Shop = "ShopManager/ShopCanvas/", Quests = "DailyQuestCanvas/";
	const string Drone = "TimedRewardCanvas/", Report = "BattleReportCanvas/", Nav = "NavigationCanvas/Panel/", Bay = "EngineeringBayCanvas/";
	const string Campaign = "click " + Menu + "CampaignButton", Confirm = "click " + Shop + "ShopConfirmationPanel/OKButton";

	/// <summary>
	/// Whole local days since DateTime's epoch, the unit the saves below use for the quest check
	/// and cancel days, so Today - 1 means yesterday.
	/// </summary>
	static readonly long Today = DateTime.Now.Ticks / TimeSpan.TicksPerDay;

	/// <summary>
	/// Only writes the save; nothing runs until Run is called on the returned host.
	/// </summary>
	static HostRun From(string saveJson)
	{
		HostRun host = new HostRun();
		File.WriteAllText(host.SavePath, saveJson);
		return host;
	}

	/// <summary>
	/// Marks keys "1/difficulty/i" for i from 0 to last as completed; Levels(1, 2) gives
	/// "m_CompletedLevels":["1/1/0","1/1/1","1/1/2"], and a last of -1 gives an empty list.
	/// </summary>
	static string Levels(int difficulty, int last)
	{
		string[] keys = new string[last + 1];
		for (int i = 0; i <= last; i++)
		{
			keys[i] = "\"1/" + difficulty + "/" + i + "\"";
		}
		return "\"m_CompletedLevels\":[" + string.Join(",", keys) + "]";
	}

	// A won level waiting for the battle report, as the Level scene leaves it.
	static string Result(int level, string mode, string difficulty, int crystals, int percent, int killBucks)
	{
		// A JSON fragment without braces that the caller joins into a save; kills are fixed at 12
		// and time at 125 seconds, while crystals, mined percent and enemy kill bucks vary per
		// test and feed the report's bucks.
		return "\"m_RewardsPending\":true,\"m_RewardsCampaign\":1,\"m_RewardsLevel\":" + level + ",\"m_RewardsSuccess\":true,\"m_RewardsGameMode\":\"" + mode
			+ "\",\"m_RewardsDifficulty\":\"" + difficulty + "\",\"m_RewardsCrystalsMined\":" + crystals + ",\"m_RewardsMinedPercent\":" + percent
			+ ",\"m_RewardsEnemiesKilled\":12,\"m_RewardsTotalSeconds\":125,\"m_RewardsEnemyKillBucks\":" + killBucks;
	}

	/// <summary>
	/// For a command given once in a run; a repeated command needs the overload below with its
	/// index.
	/// </summary>
	static string At(string output, string command) => HostRun.After(output, command);

	// What the host printed for the nth run (from 0) of a command that a run gives more than once.
	static string At(string output, string command, int n)
	{
		// Splitting on the echoed command leaves the text before its first run in parts[0], so the
		// nth answer is parts[n + 1], cut off at the next "\n> " prompt. With two runs of "active
		// X" answering "inactive" then "active", n = 1 picks "active".
		string[] parts = output.Split("\n> " + command + "\n");
		Assert.True(parts.Length > n + 1, "command not run: " + command);
		string answer = parts[n + 1];
		int end = answer.IndexOf("\n> ");
		return (end < 0 ? answer : answer.Substring(0, end)).Trim();
	}

	// The world x or y of the first object that a `where` printed.
	static float X(string where) => float.Parse(where.Split('\n')[0].Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture);
	/// <summary>
	/// Both take the first line of a where answer as space-separated words, the second being x and
	/// the third y; the invariant culture makes a decimal point parse the same whatever the
	/// machine's locale.
	/// </summary>
	static float Y(string where) => float.Parse(where.Split('\n')[0].Split(' ')[2], System.Globalization.CultureInfo.InvariantCulture);

	// The game's server on this machine: GET /serverinfo answers the json, anything else "ok".
	static HttpListener Server(string json, out string url)
	{
		// Binding port 0 lets the system pick a free port; the probe is stopped at once so that
		// HttpListener can claim that port under an http prefix.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url + "/");
		server.Start();
		// Answers requests one after another until the listener stops; the test's using
		// declaration stops it when the test ends.
		Task.Run(async () =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context = await server.GetContextAsync();
				byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/serverinfo" ? json : "ok");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return server;
	}

	[Fact]
	public void MainMenuShowsVersionSignInNameAndTheServerNews()
	{
		using HttpListener server = Server("{\"newsString\":\"Crystal prices up\",\"saleBonus\":[0,0,0,0]}", out string url);
		// ServerUrl points the host at the local server, whose /serverinfo JSON carries the news
		// text checked below.
		HostRun host = new HostRun { ServerUrl = url };
		string panel = "active " + Menu + "ServerInfoPanel";
		string ticker = "where " + Menu + "ServerInfoPanel";
		// The panel is checked on either side of a 300 second wait, and the ticker's where on
		// either side of a one second wait.
		string output = host.Run("text " + Menu + "VersionText", "text " + Menu + "SocialText", panel, "wait 300", panel, "text " + Menu + "ServerInfoPanel/NewsText", ticker, "wait 1", ticker);
		Assert.Equal("1.0", At(output, "text " + Menu + "VersionText"));
		// With no user name the sign-in text falls back to "Player".
		Assert.Equal(string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName, At(output, "text " + Menu + "SocialText"));
		Assert.Equal("inactive", At(output, panel, 0));
		Assert.Equal("active", At(output, panel, 1));
		Assert.Equal("Crystal prices up", At(output, "text " + Menu + "ServerInfoPanel/NewsText"));
		// The news scrolls left at a steady 60 a second.
		Assert.Equal(-60f, X(At(output, ticker, 1)) - X(At(output, ticker, 0)), 1f);
	}

	[Fact]
	public void VolumesAreSavedWhenOptionsCloseAndCreditsOpenAndClose()
	{
		HostRun host = new HostRun();
		// Only music and voice are moved; the SFX volume, never touched, is expected in the save
		// as 0.
		string output = host.Run("click " + Menu + "OptionsButton", "slide " + Menu + "OptionsPanel/MusicSlider -20", "slide " + Menu + "OptionsPanel/VoiceSlider -35",
			"click " + Menu + "OptionsPanel/CloseButton", "active " + Menu + "OptionsPanel",
			"click " + Menu + "CreditsButton", "active " + Menu + "CreditsPanel", "where " + Menu + "CreditsPanel", "wait 1", "where " + Menu + "CreditsPanel",
			"click " + Menu + "CreditsPanel/CloseButton", "active " + Menu + "CreditsPanel");
		Assert.Equal("inactive", At(output, "active " + Menu + "OptionsPanel"));
		Assert.Equal("active", At(output, "active " + Menu + "CreditsPanel", 0));
		Assert.Equal("inactive", At(output, "active " + Menu + "CreditsPanel", 1));
		// The credits scroll up at a steady 40 a second.
		Assert.Equal(40f, Y(At(output, "where " + Menu + "CreditsPanel", 1)) - Y(At(output, "where " + Menu + "CreditsPanel", 0)), 1f);
		// The volumes are checked in the saved file, not only in the host's memory.
		string save = File.ReadAllText(host.SavePath);
		Assert.Contains("\"m_VolumeMusic\": -20,", save);
		Assert.Contains("\"m_VolumeSFX\": 0,", save);
		Assert.Contains("\"m_VolumeVoice\": -35", save);
	}

	[Fact]
	public void CampaignPlaysTheIntroPagesThenThePrologueAndLaterOpensLevelSelect()
	{
		string next = "click IntroCanvas/NextButton", page = "text IntroCanvas/StoryText";
		// Three pages are read, each followed by Next; the third Next goes past the last page, and
		// the one second wait lets the scene change before the Intro is looked for.
		string output = new HostRun().Run(Campaign, page, next, page, next, page, next, "wait 1", "active IntroCanvas", "data");
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(TextDataManager.GetText("IntroStoryText" + (i + 1)).Trim(), At(output, page, i));
		}
		// Past the last page the prologue is selected and the Level scene replaces the Intro.
		Assert.Equal("missing IntroCanvas", At(output, "active IntroCanvas"));
		Assert.Contains("selected campaign 1 level 0 Normal Campaign", At(output, "data"));

		// With "1/1/0" already completed, Campaign skips the Intro and opens level select instead.
		output = From("{" + Levels(1, 0) + "}").Run(Campaign, "active " + Select.TrimEnd('/'), "active IntroCanvas");
		Assert.Equal("active", At(output, "active " + Select.TrimEnd('/')));
		Assert.Equal("missing IntroCanvas", At(output, "active IntroCanvas"));
	}

	[Fact]
	public void LevelSelectShowsRequirementsBuysALevelAfterAnAdAndStartsProtect()
	{
		// 790 bucks: 10 short of a level until the reward ad pays 10.
		HostRun host = From("{\"m_SpaceBucks\":790," + Levels(1, 5) + ",\"m_UnlockedStructures\":[\"SpaceStation\",\"PowerNode\",\"Miner\"],\"m_UnlockedEndlessMaps\":[1]}");
		string details = Select + "LevelDetailsPanel/", buy = Select + "BuyLevelPanel/panelFrame/";
		// In order: a level whose requirement is not met, buying level 6 with too few bucks,
		// declining the real-money campaign offer, watching the reward ad and buying again, then
		// starting endless map 1 in Protect mode.
		string output = host.Run(Campaign, "click " + Select + "Content/Level2Button", "click " + details + "PlayButton",
			"text " + Select + "LevelRequirementPanel/panelFrame/MissingItemText", "click " + Select + "LevelRequirementPanel/panelFrame/OKBtn",
			"click " + Select + "Content/Level6Button", "click " + details + "BuyButton", "text " + buy + "BucksBuyBtn/BucksBuyTxt",
			"click " + buy + "BucksBuyBtn", "text " + Shop + "ShopOutOfBucksPanel/RequiredBucksText", "click " + Shop + "ShopOutOfBucksPanel/NoButton",
			"click " + buy + "CampaignBuyBtn", "text " + Shop + "ShopBuyCampaignPanel/BuyButton/Text", "click " + Shop + "ShopBuyCampaignPanel/NoButton",
			"click " + Select + "WatchAdButton", "click " + buy + "BucksBuyBtn", Confirm, "active " + Select + "BuyLevelPanel", "active " + details + "PlayButton",
			"click " + Select + "Content/Endless1Button", "toggle " + details + "EndlessModePanel/ProtectToggle on", "click " + details + "PlayButton", "wait 1",
			"active " + Select.TrimEnd('/'), "data");
		Assert.Equal("Miner", At(output, "text " + Select + "LevelRequirementPanel/panelFrame/MissingItemText"));
		Assert.Equal("800", At(output, "text " + buy + "BucksBuyBtn/BucksBuyTxt"));
		Assert.Contains("<b>10</b>", At(output, "text " + Shop + "ShopOutOfBucksPanel/RequiredBucksText"));
		Assert.Equal("Buy $2.99", At(output, "text " + Shop + "ShopBuyCampaignPanel/BuyButton/Text"));
		Assert.Equal("inactive", At(output, "active " + Select + "BuyLevelPanel"));
		Assert.Equal("active", At(output, "active " + details + "PlayButton"));
		Assert.Equal("missing " + Select.TrimEnd('/'), At(output, "active " + Select.TrimEnd('/')));
		string data = At(output, "data");
		// 790 + 10 from the ad - 800 for the level leaves 0.
		Assert.Contains("bucks 0,", data);
		Assert.Contains("levels purchased: 0 1 2 3 4 5 6", data);
		// Endless1Button and Play select level 1 with Protect as the mode, and the Level scene
		// then replaces level select.
		Assert.Contains("selected campaign 1 level 1 Normal Protect", data);
		Assert.Contains("\"m_SpaceBucks\": 0,", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void ShopFailsUnpaidPurchasesRestoresAndSellsGems()
	{
		HostRun host = From("{\"m_SpaceBucks\":5,\"m_SpaceGems\":15," + Levels(1, 0) + "}");
		string main = Shop + "ShopMainPanel/", message = "text " + Shop + "ShopIAPProgressPanel/MessageText", ok = "click " + Shop + "ShopIAPProgressPanel/OKButton";
		// Real-money purchases fail in the host while Restore succeeds, so the three IAP messages
		// read failure, success, failure; between them gems are sold twice through SellGems1 and
		// once through SellGems0.
		string output = host.Run(Campaign, "click " + Nav + "ShopButton", "text " + main + "BuyGems0/Price", "click " + main + "BuyGems0", message, ok,
			"click " + main + "RestoreButton", message, ok, "click " + main + "SellGems1", "click " + main + "SellGems1", "click " + main + "SellGems0",
			"text " + Nav + "GemsAmountText", "click " + main + "BuyCampaignPanel/BuyCampaignButton", "click " + Shop + "ShopBuyCampaignPanel/BuyButton",
			message, ok, "active " + main + "BuyCampaignPanel", "click " + main + "BackButton", "active " + main.TrimEnd('/'), "data");
		Assert.Equal("$0.99", At(output, "text " + main + "BuyGems0/Price"));
		Assert.Contains("Purchase Failed", At(output, message, 0));
		Assert.Contains("Restore Successful", At(output, message, 1));
		Assert.Contains("Purchase Failed", At(output, message, 2));
		Assert.Equal("4", At(output, "text " + Nav + "GemsAmountText"));
		// The failed campaign purchase leaves its offer panel showing, and Back closes the main
		// shop panel.
		Assert.Equal("active", At(output, "active " + main + "BuyCampaignPanel"));
		Assert.Equal("inactive", At(output, "active " + main.TrimEnd('/')));
		string data = At(output, "data");
		// The three sales take 15 gems down to 4 and 5 bucks up to 115: 11 gems for 110 bucks in
		// all.
		Assert.Contains("bucks 115, gems 4", data);
		Assert.Contains("campaign purchased False", data);
		Assert.Contains("\"m_SpaceGems\": 4,", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void EngineeringBayBuysAnAbilityAndUpgradeLevelsAndTheBadgeCounts()
	{
		// Laser turret and Nova unlocked, not bought: the badge shows 2.
		HostRun host = From("{\"m_SpaceBucks\":2300," + Levels(1, 0) + ",\"m_UnlockedStructures\":[\"SpaceStation\",\"PowerNode\",\"Miner\",\"LaserTurret\"],"
			+ "\"m_PurchasedStructures\":[\"SpaceStation\",\"PowerNode\",\"Miner\"],\"m_UnlockedStationAbilities\":[\"EMP\",\"Nova\"]}");
		string badge = "text " + Nav + "EngineeringBayBadge/Text", upgrade = "click " + Bay + "ItemPanel/Upgrade0/UpgradeBtn";
		// Item12 is bought and the badge read again; then Item1's first upgrade is bought twice,
		// each purchase needing the shop's confirm click.
		string output = host.Run(Campaign, badge, "click " + Nav + "EngineeringButton", "click " + Bay + "Items/Item12", "text " + Bay + "ItemPanel/NameText",
			"click " + Bay + "ItemPanel/BuyButton", Confirm, badge, "click " + Bay + "Items/Item1", upgrade, Confirm, upgrade, Confirm,
			"text " + Bay + "ItemPanel/Upgrade0/Level", "data");
		// The badge drops from 2 to 1 once Nova is bought.
		Assert.Equal("2", At(output, badge, 0));
		Assert.Equal("Nova Blast", At(output, "text " + Bay + "ItemPanel/NameText"));
		Assert.Equal("1", At(output, badge, 1));
		Assert.Equal("2 / 10", At(output, "text " + Bay + "ItemPanel/Upgrade0/Level"));
		// 2000 for Nova, then 50 and 114 for two Miner health levels.
		string data = At(output, "data");
		// 2300 - 2000 - 50 - 114 = 136.
		Assert.Contains("bucks 136,", data);
		Assert.Contains("purchased: SpaceStation PowerNode Miner EMP Nova", data);
		Assert.Contains("upgrades: Miner_Health 2", data);
		Assert.Contains("\"m_SpaceBucks\": 136,", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void ANewDayIssuesAQuestAndACompleteQuestIsClaimed()
	{
		// Checked yesterday: one quest is due for the blank slot. Prospector (25 asteroids) is complete.
		HostRun host = From("{\"m_SpaceBucks\":10," + Levels(1, 1) + ",\"m_DailyQuestSystemActive\":true,\"m_DailyQuestLastCheckedDay\":" + (Today - 1)
			+ ",\"m_DailyQuests\":[{\"m_Type\":\"MineAsteroids\",\"m_Progress\":25},{\"m_Type\":\"EnemyKills\",\"m_Progress\":7},{\"m_Type\":\"None\"}]}");
		// The wait lets the new day's quest appear in slot 2 before it is checked; quest 0 is then
		// claimed.
		string output = host.Run(Campaign, "wait 1", "active " + Quests + "QuestPanel2", "text " + Quests + "QuestPanel0/panelBG/ProgressBlock/Progress",
			"click " + Quests + "QuestPanel0/ClaimBtn", "text " + Nav + "BucksAmountText", "data");
		Assert.Equal("active", At(output, "active " + Quests + "QuestPanel2"));
		Assert.Equal("Complete", At(output, "text " + Quests + "QuestPanel0/panelBG/ProgressBlock/Progress"));
		// 10 + 200 for the claimed quest = 210.
		Assert.Equal("210", At(output, "text " + Nav + "BucksAmountText"));
		// The claimed slot 0 turns to None, slot 1 keeps its progress of 7 and slot 2 holds a new
		// quest of any type at 0.
		Assert.Matches("quests: None 0, EnemyKills 7, [A-Za-z]+ 0", At(output, "data"));
		Assert.Contains("\"m_SpaceBucks\": 210,", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void AReturnedDroneIsClaimedAndSentOutAgain()
	{
		long now = DateTime.Now.Ticks;
		// Issued two days ago for a one-day mission, so the drone is already back when the run
		// starts.
		HostRun host = From("{\"m_SpaceBucks\":10,\"m_SpaceGems\":1," + Levels(1, 1) + ",\"m_TimedReward\":{\"m_Reward\":\"Combo_Medium\",\"m_TimeIssued\":"
			+ (now - 2 * TimeSpan.TicksPerDay) + ",\"m_Duration\":" + TimeSpan.TicksPerDay + "}}");
		string output = host.Run(Campaign, "active " + Nav + "TimedRewardBadge", "click " + Nav + "TimedRewardButton", "click " + Drone + "RewardPanel/ClaimButton",
			"text " + Drone + "ProgressText", "active " + Nav + "TimedRewardBadge", "data");
		Assert.Equal("active", At(output, "active " + Nav + "TimedRewardBadge", 0));
		// Combo_Medium pays 5 gems and 50 bucks, and the host logs it to the transcript.
		Assert.Contains("Added Scout Drone Reward of 5 gems and 50 bucks", output);
		Assert.StartsWith("Scouting drone is on a mission.", At(output, "text " + Drone + "ProgressText"));
		Assert.Equal("inactive", At(output, "active " + Nav + "TimedRewardBadge", 1));
		string data = At(output, "data");
		// 10 + 50 bucks and 1 + 5 gems; the claim sends a new drone, so the reward is not none and
		// the badge is off.
		Assert.Contains("bucks 60, gems 6", data);
		Assert.Contains("timed reward: ", data);
		Assert.DoesNotContain("timed reward: none", data);
		Assert.Contains("\"m_SpaceGems\": 6,", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void BattleReportPaysOnceShowsTheUnlockAndTheCampaignCompletion()
	{
		// Level 1 won at Normal: 100 for the level + 3% of 1000 crystals = 130, +20% for Normal = 156.
		HostRun host = From("{\"m_SpaceBucks\":50," + Levels(1, 0) + ",\"m_SelectedLevel\":1," + Result(1, "Campaign", "Normal", 1000, 40, 0) + "}");
		string output = host.Run("text " + Report + "Panel/statsRewards/RewardBucksText", "text " + Report + "Panel/UnlockPanel/UnlockText", "wait 8",
			"active " + Report + "Panel/UnlockPanel", "text " + Nav + "BucksAmountText", "data");
		Assert.Equal("156", At(output, "text " + Report + "Panel/statsRewards/RewardBucksText"));
		Assert.Equal("Miner", At(output, "text " + Report + "Panel/UnlockPanel/UnlockText"));
		Assert.Equal("active", At(output, "active " + Report + "Panel/UnlockPanel"));
		// 50 + 156 = 206.
		Assert.Equal("206", At(output, "text " + Nav + "BucksAmountText"));
		Assert.Contains("unlocked, not purchased: Miner", At(output, "data"));
		// This run reads the save the first left: the report no longer shows and bucks stay at
		// 206, so the reward is paid once.
		output = host.Run("active " + Report.TrimEnd('/'), "data");
		Assert.Equal("inactive", At(output, "active " + Report.TrimEnd('/')));
		Assert.Contains("bucks 206,", At(output, "data"));

		// The last level won completes Normal (and so Easy): +15% of 276 on top.
		output = From("{" + Levels(1, 17) + ",\"m_SelectedLevel\":18," + Result(18, "Campaign", "Normal", 1000, 40, 0) + "}").Run(
			"text " + Report + "CampaignCompletePanel/DifficultyCompleteText", "text " + Report + "CampaignCompletePanel/BonusTotalText", "wait 3.5",
			"click " + Report + "CampaignCompletePanel/OKButton", "wait 8", "active " + Report + "Panel/OKButton", "data");
		Assert.Equal("Normal", At(output, "text " + Report + "CampaignCompletePanel/DifficultyCompleteText"));
		Assert.Equal("15%", At(output, "text " + Report + "CampaignCompletePanel/BonusTotalText"));
		Assert.Equal("active", At(output, "active " + Report + "Panel/OKButton"));
		// Starting from no bucks: 15% of 276 is 41.4, kept as 41, so 276 + 41 = 317.
		Assert.Contains("bucks 317,", At(output, "data"));
	}

	[Fact]
	public void AWonLevelSchedulesDroneAndQuestNotificationsAndDebugButtonsWork()
	{
		HostRun host = From("{" + Levels(1, 0) + ",\"m_SelectedLevel\":1," + Result(1, "Campaign", "Normal", 0, 0, 0) + "}");
		// After the wait and OK, the drone button and the quest canvas are active and one quest
		// has been issued into slot 0.
		string output = host.Run("wait 8", "click " + Report + "Panel/OKButton", "active " + Nav + "TimedRewardButton", "active " + Quests.TrimEnd('/'), "data");
		Assert.Equal("active", At(output, "active " + Nav + "TimedRewardButton"));
		Assert.Equal("active", At(output, "active " + Quests.TrimEnd('/')));
		Assert.Matches("quests: [A-Za-z]+ 0, None 0, None 0", At(output, "data"));
		string save = File.ReadAllText(host.SavePath);
		// Each pattern needs a first digit of 1 to 9, so an id of 0 fails.
		Assert.Matches("\"m_DailyQuestNotificationID\": [1-9]", save);
		Assert.Matches("\"m_TimedRewardNotificationID\": [1-9]", save);
		Assert.Contains("achievements: Campaign1Level1", At(output, "data"));

		// A later start: the quest is done and the drone back. Each claim replaces only its own notification.
		save = Regex.Replace(Regex.Replace(save, "\"m_Progress\": 0", "\"m_Progress\": 100"), "\"m_TimeIssued\": \\d+", "\"m_TimeIssued\": 1");
		// The rewritten save sets every quest's progress to 100 and the drone's issue time to tick
		// 1, long past, so both can be claimed in the next run.
		File.WriteAllText(host.SavePath, save);
		output = host.Run(Campaign, "click " + Nav + "DailyQuestButton", "click " + Quests + "QuestPanel0/ClaimBtn", "click " + Nav + "TimedRewardButton",
			"click " + Drone + "RewardPanel/ClaimButton", "data");
		// Both claims leave one notification of each kind.
		Assert.Contains("notifications: Daily Mission ready!, Scouter Drone returned!", At(output, "data"));

		string debug = "click " + Menu + "DebugPanel/";
		// These debug buttons are on the main menu; data is read after Unlock Everything and again
		// after Reset Data.
		output = host.Run(debug + "ShowAdButton", debug + "ShowAdRewardButton", debug + "TestNotificationButton", debug + "TestCommsButton",
			debug + "UnlockEverythingButton", "data", debug + "ResetDataButton", "data");
		// Unlock Everything unlocks every structure and Nova without buying them, and gives each
		// of the five endless maps a 0% best.
		Assert.Contains("unlocked, not purchased: Miner LaserTurret MissileTurret InterceptorTurret PowerGenerator RepairStation Shipyard Radar RailgunTurret Refinery BeamTurret Nova", At(output, "data", 0));
		Assert.Contains("endless best: 1:0% 2:0% 3:0% 4:0% 5:0%", At(output, "data", 0));
		// Reset Data turns the quest system off, clears the quests and leaves no drone out.
		Assert.Contains("\"m_DailyQuestSystemActive\": false", File.ReadAllText(host.SavePath));
		Assert.Contains("timed reward: none", At(output, "data", 1));
		Assert.Contains("quests (inactive): None 0, None 0, None 0", At(output, "data", 1));

		// The Level scene's debug panel (level 1): the build panel off and on, the draw menu, the
		// quality level, and each draw menu toggle off and on again.
		string level = "GameUICanvas/DebugPanel/", built = "active GameUICanvas/BuildPanel";
		// The nine draw toggles are joined with newlines into one argument; the checks below
		// expect each line to show in the transcript as its own command.
		string toggles = string.Join("\n", Array.ConvertAll(new[] { "UI", "Background", "BGAsteroids", "BGSpace", "Meshes", "Structures", "Enemies", "Vectrosity", "Asteroids" },
			t => "click " + level + "DrawPanel/" + t + "Button"));
		string[] backgrounds = { "active Background", "active BackgroundAsteroids", "active BackgroundSpace" };
		// The toggles and the background checks run twice, so the backgrounds are inactive after
		// the first pass and active after the second.
		output = From("{" + Levels(1, 0) + "}").Run(Campaign, "click " + Select + "Content/Level1Button", "click " + Select + "LevelDetailsPanel/PlayButton", "wait 1",
			"text " + level + "QualityText", "click " + level + "BuildPanelButton", built, "click " + level + "BuildPanelButton", built, "click " + level + "DrawMenuButton",
			"active " + level + "DrawPanel", toggles, string.Join("\n", backgrounds), toggles, string.Join("\n", backgrounds));
		Assert.Matches("^Quality Level: [0-9]$", At(output, "text " + level + "QualityText"));
		Assert.Equal("inactive", At(output, built, 0));
		Assert.Equal("active", At(output, built, 1));
		Assert.Equal("active", At(output, "active " + level + "DrawPanel"));
		// No click on the Level scene's debug panel may be refused.
		Assert.DoesNotContain("cannot click", output);
		foreach (string background in backgrounds)
		{
			Assert.Equal("inactive", At(output, background, 0));
			Assert.Equal("active", At(output, background, 1));
		}
	}

	[Fact]
	public void AQuestCanBeCancelledOncePerDay()
	{
		// Last cancelled yesterday, so one cancel is allowed today.
		HostRun host = From("{" + Levels(1, 1) + ",\"m_DailyQuestSystemActive\":true,\"m_DailyQuestLastCheckedDay\":" + Today + ",\"m_DailyQuestLastCanceledDay\":" + (Today - 1)
			+ ",\"m_DailyQuests\":[{\"m_Type\":\"EnemyKills\",\"m_Progress\":7},{\"m_Type\":\"MineAsteroids\",\"m_Progress\":3},{\"m_Type\":\"None\"}]}");
		string output = host.Run(Campaign, "click " + Nav + "DailyQuestButton", "active " + Quests + "QuestPanel1/CancelBtn", "click " + Quests + "QuestPanel0/CancelBtn",
			"click " + Quests + "QuestPanel1/CancelBtn", "data");
		// Before any cancel, slot 1's cancel button is active.
		Assert.Equal("active", At(output, "active " + Quests + "QuestPanel1/CancelBtn"));
		// Once slot 0 has been cancelled, a click on slot 1's button is refused.
		Assert.StartsWith("cannot click", At(output, "click " + Quests + "QuestPanel1/CancelBtn"));
		// Slot 0 gets a new quest at 0; slot 1 keeps its 3.
		Assert.Matches("quests: [A-Za-z]+ 0, MineAsteroids 3, None 0", At(output, "data"));
		Assert.Contains("\"m_DailyQuestLastCanceledDay\": " + Today, File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void TheDroneRewardCannotBeClaimedBeforeItsTime()
	{
		long now = DateTime.Now.Ticks;
		// Issued an hour ago for a one-day mission, so the drone is still away.
		HostRun host = From("{\"m_SpaceBucks\":10," + Levels(1, 1) + ",\"m_TimedReward\":{\"m_Reward\":\"Bucks_Large\",\"m_TimeIssued\":" + (now - TimeSpan.TicksPerHour)
			+ ",\"m_Duration\":" + TimeSpan.TicksPerDay + "}}");
		string claim = "click " + Drone + "RewardPanel/ClaimButton";
		string output = host.Run(Campaign, "active " + Nav + "TimedRewardBadge", "click " + Nav + "TimedRewardButton", "text " + Drone + "ProgressText", claim, "data");
		Assert.Equal("inactive", At(output, "active " + Nav + "TimedRewardBadge"));
		Assert.Contains("It will return in", At(output, "text " + Drone + "ProgressText"));
		Assert.StartsWith("cannot click", At(output, claim));
		// The refused claim leaves bucks at 10 and the reward in place.
		Assert.Contains("bucks 10,", At(output, "data"));
		Assert.Contains("timed reward: Bucks_Large", At(output, "data"));
	}

	[Fact]
	public void BattleReportBucksFollowTheReportsOrderOfBonuses()
	{
		// Protect at Hard, Easy and Normal complete, best 50% before: 3% of 1234 crystals = 37, + 103 for kills = 140;
		// +20% protect (28) and +40% Hard (56), both of 140 = 224; won: doubled = 448; then +15% campaign bonus = 515
		// (514 with the campaign bonus before the doubling; 235 instead of 224 if the two percentages compounded).
		HostRun host = From("{" + Levels(1, 18) + ",\"m_UnlockedEndlessMaps\":[2],\"m_EndlessBestMiningPercent\":{\"2/2\":50},\"m_SelectedLevel\":2,"
			+ "\"m_SelectedDifficulty\":\"Hard\",\"m_SelectedGameMode\":\"Protect\"," + Result(2, "Protect", "Hard", 1234, 60, 103) + "}");
		// The mined 60% beats the best of 50 stored under "2/2", so New Best shows and endless map
		// 2's best becomes 60%.
		string output = host.Run("text " + Report + "Panel/statsRewards/RewardBucksText", "wait 8", "active " + Report + "Panel/MinedPercentPanel/NewBestLabel", "data");
		Assert.Equal("515", At(output, "text " + Report + "Panel/statsRewards/RewardBucksText"));
		Assert.Equal("active", At(output, "active " + Report + "Panel/MinedPercentPanel/NewBestLabel"));
		// The save has no bucks field, so the data shows exactly the report's 515.
		Assert.Contains("bucks 515,", At(output, "data"));
		Assert.Contains("endless best: 2:60%", At(output, "data"));
	}

	[Fact]
	public void ALockedLevelOrDifficultyDoesNotStart()
	{
		// Level 4 needs level 3 won and Hard needs Normal complete.
		HostRun host = From("{" + Levels(1, 2) + ",\"m_SelectedLevel\":4}");
		// Play is pressed for level 4 and the wait would give a scene change time to happen; then
		// Hard is tried from the difficulty panel.
		string output = host.Run(Campaign, "active " + Select + "Content/Level4Button", "click " + Select + "LevelDetailsPanel/PlayButton", "wait 1",
			"click " + Select + "DifficultyPanelButton", "click " + Select + "DifficultyPanel/HardDifficultyButton", "active " + Select + "LockedDifficultyPanel",
			"active " + Select.TrimEnd('/'), "data");
		Assert.Equal("inactive", At(output, "active " + Select + "Content/Level4Button"));
		Assert.Equal("active", At(output, "active " + Select + "LockedDifficultyPanel"));
		// Level select still shows after the wait and the selection stays level 4 at Normal, so
		// neither start went through.
		Assert.Equal("active", At(output, "active " + Select.TrimEnd('/')));
		Assert.Contains("selected campaign 1 level 4 Normal Campaign", At(output, "data"));
	}
}
