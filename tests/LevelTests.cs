using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// The Level scene, played through the host from a given save, and the rules under them. Level 2
// ("mine 500 crystal"): station at 0,0, laser turrets at -7,7 and 8,-7, asteroids at 13,5 (scale 2)
// and 4,15 (scale 1.6). World coordinates throughout.
public class LevelTests
{
	const string UI = "GameUICanvas/", Sel = UI + "SelectedObjectPanel/", Player = UI + "PlayerPanel/", Dialog = UI + "DialogPanel/";
	const string Goal = "text " + UI + "ObjectivePanel/GoalPanel/GoalText", Crystal = "text " + Player + "CrystalText", Gems = "text " + Player + "GemsText";
	const string Speed = "click " + UI + "SystemPanel/SpeedButton", Cam = "camera";
	// Build bar buttons, in StructureType order from the power node.
	const int Node = 0, Miner = 1, Laser = 2, Generator = 5;
	const string Campaign = "click MainMenuCanvas/CampaignButton", Play = "click LevelSelectCanvas/LevelDetailsPanel/PlayButton";

	// Levels 0 and 1 won; the level 2 structures (and a generator) bought.
	const string Level2Save = "{\"m_SpaceGems\":3,\"m_CompletedLevels\":[\"1/1/0\",\"1/1/1\"],"
		+ "\"m_UnlockedStructures\":[\"SpaceStation\",\"PowerNode\",\"Miner\",\"LaserTurret\",\"PowerGenerator\"],"
		+ "\"m_PurchasedStructures\":[\"SpaceStation\",\"PowerNode\",\"Miner\",\"LaserTurret\",\"PowerGenerator\"]}";

	static HostRun From(string saveJson)
	{
		HostRun host = new HostRun();
		File.WriteAllText(host.SavePath, saveJson);
		return host;
	}

	static string[] Commands(params object[] parts)
	{
		return parts.SelectMany(p => p is string s ? new[] { s } : (IEnumerable<string>)p).ToArray();
	}

	// Level 2 from level select, its six opening dialog pages dismissed and the camera settled.
	static readonly string[] Level2 = Commands(Campaign, "click LevelSelectCanvas/Content/Level2Button", Play, "wait 3",
		Enumerable.Repeat("click " + Dialog + "DialogButton", 6), "wait 2");

	// Drags a build bar item onto the map and holds it there (a miner looks for its asteroid) before letting go.
	static string[] Drag(int item, float x, float y)
	{
		return new[] { "down " + UI + "BuildPanel/BuildButton" + item, string.Format(CultureInfo.InvariantCulture, "move {0} {1}", x, y), "wait 0.6", "release" };
	}

	static string Status(string structure, string flag) => "active Structures/" + structure + "/StructureStatus(Clone)/" + flag;

	static string At(string output, string command) => HostRun.After(output, command);

	// What the host printed for every run of a command, in order.
	static string[] All(string output, string command)
	{
		return output.Split("\n> " + command + "\n").Skip(1).Select(a => (a.IndexOf("\n> ") < 0 ? a : a.Substring(0, a.IndexOf("\n> "))).Trim()).ToArray();
	}

	static int Number(string goalText) => int.Parse(goalText.Split('\n').Last());

	// "camera X Y Z looking at X Y Z": the position (0-2) and the looked-at point (3-5).
	static float[] Camera(string answer)
	{
		return answer.Replace("camera ", "").Replace("looking at ", "").Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void ALevelStartsPausesChangesSpeedAndQuitsToTheFrontend()
	{
		string wave = "text " + UI + "IncomingWavePanel/Text", pause = "click " + UI + "SystemPanel/PauseButton", menu = "active " + UI + "PauseMenuPanel";
		string output = From(Level2Save).Run(Commands(Level2, "active Structures/LaserTurretObjective2", Crystal, pause, menu,
			"wait 60", wave, "click " + UI + "PauseMenuPanel/ResumeButton", menu, "wait 45", wave,
			Speed, "text " + UI + "SystemPanel/SpeedButton/Text", Speed, "text " + UI + "SystemPanel/SpeedButton/Text", Speed, "text " + UI + "SystemPanel/SpeedButton/Text",
			pause, "click " + UI + "PauseMenuPanel/QuitButton", "wait 2", "active GameUICanvas", "active BattleReportCanvas", "data"));
		// The definition placed the named turrets and gave the level's crystal.
		Assert.Equal("active", At(output, "active Structures/LaserTurretObjective2"));
		Assert.Equal("400", At(output, Crystal));
		// A minute paused brings no wave (a wave comes every 21-39 s); resumed, one comes.
		Assert.Equal(new[] { "active", "inactive" }, All(output, menu));
		Assert.Equal("", All(output, wave)[0]);
		Assert.NotEqual("", All(output, wave)[1]);
		Assert.Equal(new[] { "2x", "0.5x", "1x" }, All(output, "text " + UI + "SystemPanel/SpeedButton/Text"));
		// Quit: back to the frontend's battle report, level 2 not won.
		Assert.Equal("missing GameUICanvas", At(output, "active GameUICanvas"));
		Assert.Equal("active", At(output, "active BattleReportCanvas"));
		Assert.Contains("completed: Easy 0, Easy 1, Normal 0, Normal 1\n", At(output, "data"));

		// Level 10, bought with bucks in level select: a node between the station and the refinery
		// powers the refinery up (objective 1), and the level goes on to objective 2 (mine 5000).
		string select = "click LevelSelectCanvas/", levels = string.Join(",", Enumerable.Range(0, 10).Select(i => "\"1/1/" + i + "\""));
		output = From("{\"m_SpaceBucks\":800,\"m_CompletedLevels\":[" + levels + "],\"m_UnlockedStructures\":[\"SpaceStation\",\"PowerNode\"],\"m_PurchasedStructures\":[\"SpaceStation\",\"PowerNode\"]}")
			.Run(Commands(Campaign, select + "Content/Level10Button", select + "LevelDetailsPanel/BuyButton", select + "BuyLevelPanel/panelFrame/BucksBuyBtn",
			"click ShopManager/ShopCanvas/ShopConfirmationPanel/OKButton", Play, "wait 3", Enumerable.Repeat("click " + Dialog + "DialogButton", 3), "wait 2",
			Drag(Node, -5f, 5.5f), "wait 30", "click " + Dialog + "DialogButton", "wait 1", Goal));
		Assert.Contains("Objective 1 complete!", output);
		Assert.Equal(5000, Number(At(output, Goal)));
	}

	[Fact]
	public void TheLevelIsLostWhenTheStationIsDestroyed()
	{
		// Endless map 5 with nothing built: the waves destroy the station within about six minutes.
		HostRun host = From("{\"m_CompletedLevels\":[\"1/1/0\",\"1/1/1\"],\"m_UnlockedEndlessMaps\":[1,2,3,4,5]}");
		string over = "active " + UI + "GameOverPanel";
		string output = host.Run(Campaign, "click LevelSelectCanvas/Content/Endless5Button", Play, "wait 3", over, Speed, "wait 480", over,
			"active Structures/SpaceStation", "tap 0 0", "wait 2", "active GameUICanvas", "active BattleReportCanvas");
		Assert.Equal(new[] { "inactive", "active" }, All(output, over));
		Assert.Equal("missing Structures/SpaceStation", At(output, "active Structures/SpaceStation"));
		Assert.Equal("missing GameUICanvas", At(output, "active GameUICanvas"));
		Assert.Equal("active", At(output, "active BattleReportCanvas"));
		Assert.Contains("\"m_RewardsSuccess\": false", File.ReadAllText(host.SavePath));
	}

	[Fact]
	public void AStructureIsDraggedBuiltWithStationPowerSelectedUpgradedAndSold()
	{
		string built = "active Structures/PowerNode(Clone)/BuildFX(Clone)", power = "text " + UI + "VitalsPanel/StationPower";
		string output = From(Level2Save).Run(Commands(Level2, Drag(Node, -3.5f, 3.5f), Drag(Laser, 4f, -3.5f), "wait 1", Crystal, built,
			Status("PowerNode(Clone)", "PowerLow"), "tap -3.5 3.5", "text " + Sel + "NameText", "text " + Sel + "SellButton/Price",
			"active " + Sel + "UpgradeButton", "text " + Sel + "PowerLinks/PowerLinksText", "wait 15", power, "wait 45", built, power,
			"tap -3.5 3.5", "text " + Sel + "SellButton/Price",
			"tap -7 7", "text " + Sel + "NameText", "active " + Sel + "SellButton", "text " + Sel + "UpgradeButton/Price", "text " + Sel + "Bonus/RangeText",
			"text " + Sel + "Bonus/EffectText", "click " + Sel + "InfoButton", "text " + Sel + "StructureInfoPanel/Row1/Name", "active " + Sel + "StructureInfoPanel/Row3",
			"click " + Sel + "UpgradeButton", "wait 1", "active Structures/LaserTurretObjective1/Upgrades/Upgrade1", "tap -3.5 3.5", "click " + Sel + "SellButton",
			"wait 1", "active Structures/PowerNode(Clone)", Crystal));
		// 25 for the node and 80 for the turret; later 80 for the upgrade and 18 back for the node.
		Assert.Equal(new[] { "295", "233" }, All(output, Crystal));
		Assert.Equal(new[] { "active", "missing Structures/PowerNode(Clone)/BuildFX(Clone)" }, All(output, built));
		Assert.Equal("inactive", At(output, Status("PowerNode(Clone)", "PowerLow")));
		Assert.Equal("Laser Turret", At(output, "text " + Sel + "NameText"));
		// A node has no upgrades; it links the station and the prebuilt turret.
		Assert.Equal("inactive", At(output, "active " + Sel + "UpgradeButton"));
		Assert.Equal("2/6", At(output, "text " + Sel + "PowerLinks/PowerLinksText"));
		// Two constructions draw more than the station makes; once built it fills up again.
		string[] stationPower = All(output, power);
		Assert.True(float.Parse(stationPower[0], CultureInfo.InvariantCulture) < 0.9f, stationPower[0]);
		Assert.Equal("1.00", stationPower[1]);
		// Sold under construction the whole price comes back; built at full health, three quarters.
		Assert.Equal(new[] { "25", "18" }, All(output, "text " + Sel + "SellButton/Price"));
		// The named prebuilt turret cannot be sold; its next level costs 80 for +1.5 range and +0.5 damage.
		Assert.Equal("inactive", At(output, "active " + Sel + "SellButton"));
		Assert.Equal("80", At(output, "text " + Sel + "UpgradeButton/Price"));
		Assert.Equal("+12%", At(output, "text " + Sel + "Bonus/RangeText"));
		Assert.Equal("+50%", At(output, "text " + Sel + "Bonus/EffectText"));
		Assert.Equal("Damage", At(output, "text " + Sel + "StructureInfoPanel/Row1/Name"));
		Assert.Equal("inactive", At(output, "active " + Sel + "StructureInfoPanel/Row3"));
		Assert.Equal("active", At(output, "active Structures/LaserTurretObjective1/Upgrades/Upgrade1"));
		Assert.Equal("missing Structures/PowerNode(Clone)", At(output, "active Structures/PowerNode(Clone)"));
	}

	[Fact]
	public void AnOverlappingOrMinerlessPlacementIsRefusedAndCostsNothing()
	{
		string cantPlace = "active Structures/PowerNode(Clone)/CantPlace(Clone)";
		string output = From(Level2Save).Run(Commands(Level2, "down " + UI + "BuildPanel/BuildButton" + Node, "move -7 7.5", "wait 0.5", cantPlace,
			"release", "wait 1", Crystal, "active Structures/PowerNode(Clone)", Drag(Miner, -3f, 5f), "wait 1", Crystal, "active Structures/Miner(Clone)",
			Drag(Node, -3.5f, 3.5f), "wait 1", cantPlace, Crystal));
		// Over the prebuilt turret the node shows it cannot be placed, and letting go drops it unpaid.
		Assert.Equal(new[] { "active", "missing Structures/PowerNode(Clone)/CantPlace(Clone)" }, All(output, cantPlace));
		Assert.Equal("missing Structures/PowerNode(Clone)", All(output, "active Structures/PowerNode(Clone)")[0]);
		// A miner with no asteroid in reach is refused the same way.
		Assert.Equal("missing Structures/Miner(Clone)", At(output, "active Structures/Miner(Clone)"));
		Assert.Equal(new[] { "400", "400", "375" }, All(output, Crystal));
	}

	[Fact]
	public void AnUpgradeNeedsItsPrice()
	{
		string upgrade = "click " + Sel + "UpgradeButton", marker = "active Structures/LaserTurretObjective1/Upgrades/Upgrade";
		string output = From(Level2Save).Run(Commands(Level2, "tap -7 7", upgrade, "tap -7 7", upgrade, "wait 1", "tap -7 7",
			"text " + Sel + "UpgradeButton/Price", upgrade, "wait 1", Crystal, marker + "2", marker + "3"));
		// 400 - 80 - 160 leaves 160, short of the third level's 240: the button refuses.
		Assert.Equal("240", At(output, "text " + Sel + "UpgradeButton/Price"));
		Assert.StartsWith("cannot click", All(output, upgrade)[2]);
		Assert.Equal("160", At(output, Crystal));
		Assert.Equal("active", At(output, marker + "2"));
		Assert.Equal("inactive", At(output, marker + "3"));
	}

	[Fact]
	public void ThePowerPercentageCycles100Then0Then50()
	{
		// A node, then a turret under construction; each press moves the construction share on.
		string press = "click " + Player + "ConstructPowerButton", fill = "text " + Player + "ConstructPowerButton/Fill";
		string node = Status("PowerNode(Clone)", "Disabled"), turret = Status("LaserTurret(Clone)", "Disabled"), built = "active Structures/PowerNode(Clone)/BuildFX(Clone)";
		string output = From(Level2Save).Run(Commands(Level2, Drag(Node, -3.5f, 3.5f), Drag(Laser, 4f, -3.5f), fill,
			press, fill, node, turret, "wait 40", built, press, fill, node, turret, press, fill, node, turret, "wait 40", built));
		Assert.Equal(new[] { "1.00", "0.00", "0.50", "1.00" }, All(output, fill));
		// 0%: both wait (and the node makes no progress); 50%: the first goes on; 100%: both.
		Assert.Equal(new[] { "active", "inactive", "inactive" }, All(output, node));
		Assert.Equal(new[] { "active", "active", "inactive" }, All(output, turret));
		Assert.Equal(new[] { "active", "missing Structures/PowerNode(Clone)/BuildFX(Clone)" }, All(output, built));
	}

	[Fact]
	public void NodesGeneratorsAndBatteriesCarryPowerAndGemsBuyBoosts()
	{
		// A miner powered through a node from the station; the node sold, its battery runs down;
		// a node and a generator later, the node sold again: the generator alone keeps it charged.
		string low = Status("Miner(Clone)", "PowerLow"), links = "text " + Sel + "PowerLinks/PowerLinksText", sell = "click " + Sel + "SellButton";
		string output = From(Level2Save).Run(Commands(Level2, Speed, Drag(Node, 6f, 2.5f), "wait 30", Drag(Miner, 10.5f, 4f), "wait 60",
			"tap 6 2.5", links, low, sell, "wait 40", low, Drag(Node, 6f, 2.5f), "wait 40", low, Drag(Generator, 10f, 1f), "wait 90",
			"tap 6 2.5", links, sell, "wait 40", low));
		Assert.Equal(new[] { "2/6", "3/6" }, All(output, links));
		Assert.Equal(new[] { "inactive", "active", "inactive", "inactive" }, All(output, low));

		// Boosts (from level 6 on; endless here) for gems: a triple-speed energy charge for 5 and a
		// shield for 20; with 5 gems left the shield is refused.
		string station = UI + "SpaceStationPanel/", power = "text " + UI + "VitalsPanel/StationPower", shield = "click " + UI + "ConfirmBoostShieldPanel";
		output = From("{\"m_SpaceGems\":10,\"m_CompletedLevels\":[\"1/1/0\",\"1/1/1\"],\"m_UnlockedEndlessMaps\":[1]}").Run(Campaign,
			"click LevelSelectCanvas/Content/Endless1Button", Play, "wait 3", "tap 0 0", "click " + station + "EMPButton", power,
			"click " + Player + "BoostEnergyButton", "click " + UI + "ConfirmBoostPanel", "wait 5", power, "active Structures/SpaceStation/PowerBoost(Clone)",
			"click " + Player + "BoostShieldButton", shield, "click " + UI + "ConfirmBoostShieldPanel/CancelButton", "wait 1", Gems,
			"active Structures/SpaceStation/Invincibility(Clone)", "data");
		// The EMP leaves 30 of 100; five seconds at 12 a second instead of 4 bring 90.
		Assert.Equal(new[] { "0.30", "0.90" }, All(output, power));
		Assert.Equal("active", At(output, "active Structures/SpaceStation/PowerBoost(Clone)"));
		Assert.StartsWith("cannot click", At(output, shield));
		Assert.Equal("5", At(output, Gems));
		Assert.Equal("missing Structures/SpaceStation/Invincibility(Clone)", At(output, "active Structures/SpaceStation/Invincibility(Clone)"));
		Assert.Contains("gems 5", At(output, "data"));
	}

	[Fact]
	public void MinersEmptyAnAsteroidThatDropsAGemAndFinishedMinersAreSold()
	{
		string call = Sel + "CallCarrierButton", minerFill = "text " + Player + "MinerPowerButton/Fill", minerPress = "click " + Player + "MinerPowerButton";
		string finished = Player + "SellMinersButton", pickup = "active SpaceGemPickup(Clone)";
		string output = From(Level2Save).Run(Commands(Level2, Speed, Drag(Node, 2f, 7.5f), "wait 30", Drag(Miner, 4f, 12.5f), Drag(Miner, 2f, 13f),
			"wait 90", "tap 2 13", "active " + call, "click " + call, "active " + call,
			minerPress, minerFill, "wait 60", Goal, "wait 30", Goal, minerPress, minerFill, minerPress, minerFill,
			"wait 160", pickup, "tap 4 15", "wait 1", Gems, pickup, "text " + finished + "/Text", "wait 2", Crystal, "click " + finished, "wait 2", Crystal,
			"active Structures/Miner(Clone)"));
		// Full storage: a carrier is called by hand, and the call waits for one.
		Assert.Equal(new[] { "active", "inactive" }, All(output, "active " + call));
		// Miners at 0% mine nothing: after the carriers took what was stored, the count stands.
		Assert.Equal(new[] { "0.00", "0.50", "1.00" }, All(output, minerFill));
		string[] goals = All(output, Goal);
		Assert.Equal(goals[0], goals[1]);
		// The asteroid (about 410 crystal) is emptied and leaves a gem that a tap collects.
		Assert.Equal(new[] { "active", "missing SpaceGemPickup(Clone)" }, All(output, pickup));
		Assert.Equal("4", At(output, Gems));
		// Two finished miners, sold for at most three quarters of 100 each (less as the pirates hurt them).
		Assert.Equal("2", At(output, "text " + finished + "/Text"));
		string[] crystal = All(output, Crystal);
		Assert.InRange(int.Parse(crystal[1]) - int.Parse(crystal[0]), 1, 150);
		Assert.Equal("missing Structures/Miner(Clone)", At(output, "active Structures/Miner(Clone)"));
	}

	[Fact]
	public void CarriersCreditCrystalOnlyWhenTheyReturn()
	{
		// One miner at the big asteroid and the station's one carrier: the count of crystal still to
		// mine drops only between a look at the carrier loaded and one at it empty again.
		string full = "active FriendlyUnits/CrystalCarrier(Clone)/CrystalFull";
		string output = From(Level2Save).Run(Commands(Level2, Speed, Drag(Node, 6f, 2.5f), "wait 30", Drag(Miner, 10.5f, 4f), "wait 50",
			Enumerable.Range(0, 60).SelectMany(i => new[] { "wait 1", full, Goal })));
		bool[] loaded = All(output, full).Select(a => a == "active").ToArray();
		int[] goal = All(output, Goal).Select(Number).ToArray();
		Assert.Equal(60, goal.Length);
		Assert.Contains(true, loaded);
		Assert.True(goal[59] < goal[0], "nothing was credited");
		for (int i = 1; i < goal.Length; i++)
		{
			if (goal[i] != goal[i - 1])
			{
				Assert.True(loaded[i - 1] && !loaded[i], "credited at look " + i + " without a return");
				Assert.Equal(25, goal[i - 1] - goal[i]);
			}
		}
	}

	[Fact]
	public void ThePrologueTalksMovesTheCameraAndWarpsOutToTheFrontend()
	{
		string next = "click IntroCanvas/NextButton", page = "text " + Dialog + "DialogText", dismiss = "click " + Dialog + "DialogButton";
		string output = new HostRun().Run(Commands(Campaign, next, next, next, "wait 3",
			Enumerable.Range(0, 6).SelectMany(i => new[] { page, Cam, dismiss, "wait 2" }), "active " + Dialog.TrimEnd('/'), "wait 10",
			page, dismiss, dismiss, dismiss, "wait 2", Cam, "wait 30", page, dismiss, "wait 25", "active GameUICanvas", "data"));
		string[] pages = All(output, page);
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(TextDataManager.GetText("Campaign1Level0Dialog" + (i + 1)).Trim(), pages[i]);
		}
		Assert.Equal("inactive", At(output, "active " + Dialog.TrimEnd('/')));
		// Objective 1 (5 s) done: the pirates' warning, then the last line when the warp starts.
		Assert.Equal(TextDataManager.GetText("Campaign1Level0Dialog10").Trim(), pages[6]);
		Assert.Equal(TextDataManager.GetText("Campaign1Level0Dialog20").Trim(), pages[7]);
		// The pages move the camera: to the asteroid at 17,12 (page 3), the railgun at 9,-7 (page 4) and
		// the station (page 6); then the cutscene takes it.
		float[][] cams = All(output, Cam).Select(Camera).ToArray();
		Assert.Equal(17f, cams[2][3], 1);
		Assert.Equal(12f, cams[2][4], 1);
		Assert.Equal(9f, cams[3][3], 1);
		Assert.Equal(-7f, cams[3][4], 1);
		Assert.Equal(-20f, cams[5][1], 1);
		Assert.Equal(10f, cams[6][0], 1);
		Assert.Equal("missing GameUICanvas", At(output, "active GameUICanvas"));
		Assert.Contains("completed: Easy 0, Normal 0\n", At(output, "data"));
	}

	[Fact]
	public void Level2IsWonByMiningItsCrystalAndEndsWithTheWarpAndTheReport()
	{
		// A node, two miners at the big asteroid; 2x speed. The last crystal pauses on a dialog line;
		// dismissed, the victory sequence flies the camera along the victory spline and the station warps out.
		string objective = "text " + UI + "ObjectivePanel/ObjectiveText", victory = "active " + UI + "VictoryPanel";
		HostRun host = From(Level2Save);
		string output = host.Run(Commands(Level2, objective, Goal, Speed, Drag(Node, 6f, 2.5f), "wait 30", Drag(Miner, 10.5f, 4f), Drag(Miner, 11f, 7f),
			"wait 200", Goal, "wait 120", "text " + Dialog + "DialogText", "click " + Dialog + "DialogButton", Cam, "wait 6",
			"active Structures/SpaceStation", victory, "wait 4", Cam, victory, "tap 0 0", "wait 2", "text BattleReportCanvas/Panel/statsRewards/RewardBucksText", "data"));
		Assert.Contains("500 CRYSTAL", At(output, objective));
		string[] goals = All(output, Goal);
		Assert.Equal(500, Number(goals[0]));
		Assert.InRange(Number(goals[1]), 1, 499);
		Assert.Equal(TextDataManager.GetText("Campaign1Level2Dialog10").Trim(), At(output, "text " + Dialog + "DialogText"));
		// The camera starts where the last dialog move left it (the turret at 8,-7) and ends at the
		// end of the victory spline.
		float[][] cams = All(output, Cam).Select(Camera).ToArray();
		Assert.Equal(8f, cams[0][3], 1);
		Assert.Equal(new[] { 60f, -70f, -120f }, cams[1].Take(3));
		Assert.Equal("inactive", At(output, "active Structures/SpaceStation"));
		Assert.Equal(new[] { "inactive", "active" }, All(output, victory));
		string bucks = At(output, "text BattleReportCanvas/Panel/statsRewards/RewardBucksText");
		Assert.True(int.Parse(bucks) > 100, bucks);
		Assert.Contains("bucks " + bucks + ",", At(output, "data"));
		Assert.Contains("completed: Easy 0, Easy 1, Easy 2, Normal 0, Normal 1, Normal 2\n", At(output, "data"));
	}

	[Fact]
	public void TheCameraFliesInPansZoomsReturnsToTheStationAndShakes()
	{
		string output = From("{\"m_CompletedLevels\":[\"1/1/0\",\"1/1/1\"],\"m_UnlockedEndlessMaps\":[1]}").Run(Campaign,
			"click LevelSelectCanvas/Content/Endless1Button", Play, "wait 1", Cam, "wait 2", Cam,
			"move 0 0", "move -2 0", "move -4 0", "move -6 0", Cam, "release", "wait 1", Cam,
			"scroll 0.25", "wait 0.5", Cam, "scroll -2", "wait 0.5", Cam, "scroll 3", "wait 0.5", Cam,
			"click " + UI + "VitalsPanel/StationButton", "wait 2", Cam, "tap 0 0", "click " + UI + "SpaceStationPanel/EMPButton", "wait 0.1", Cam, "wait 0.1", Cam, "wait 0.1", Cam, "wait 1.5", Cam);
		float[][] c = All(output, Cam).Select(Camera).ToArray();
		// Intro spline: far out at 1 s, at rest (0,-20,-45 looking at the station) after 2.5 s.
		Assert.True(c[0][2] < -60f, "intro " + c[0][2]);
		Assert.Equal(new[] { 0f, -20f, -45f, 0f, 0f, 0f }, c[1]);
		// A drag of 6 to the left pans 6 to the right; let go, it coasts on.
		Assert.Equal(6f, c[2][3], 0);
		Assert.True(c[3][3] > c[2][3] + 1f, "no coasting");
		// The wheel zooms: 1 - 0.25 * 1.4 = 0.65, then out to the limit 2, then in to the limit 0.35.
		Assert.Equal(new[] { -16.5f, -29.3f }, new[] { c[4][1], c[4][2] });
		Assert.Equal(new[] { -30f, -90f }, new[] { c[5][1], c[5][2] });
		Assert.Equal(new[] { -13.5f, -15.8f }, new[] { c[6][1], c[6][2] });
		// The station button brings it back to the station at zoom 0.8.
		Assert.Equal(new[] { 0f, -18f, -36f, 0f, 0f, 0f }, c[7]);
		// The EMP shakes it for a second, then it is still again.
		Assert.Contains(c.Skip(8).Take(3), s => s[3] != 0f || s[4] != 0f);
		Assert.Equal(c[7], c[11]);
	}
}
