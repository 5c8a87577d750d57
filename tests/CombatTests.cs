using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// Combat, the fleet and the online mode, played through the host from a given save, and the rules
// under them. World coordinates throughout: the station sits at 0,0 and its two guns reach 20 from
// (-2,0) and (2,0); enemies spawn 75-85 out at their wave's angle (degrees clockwise from +y) and go
// for the nearest friendly.
public class CombatTests
{
	const string UI = "GameUICanvas/", Sel = UI + "SelectedObjectPanel/", Yard = UI + "ShipyardPanel/", Station = UI + "SpaceStationPanel/";
	const string Dialog = "click " + UI + "DialogPanel/DialogButton", Talking = "active " + UI + "DialogPanel", Speed = "click " + UI + "SystemPanel/SpeedButton";
	const string Wave = "text " + UI + "IncomingWavePanel/Text", Count = "text " + UI + "IncomingWavePanel/ValueText", Goal = "text " + UI + "ObjectivePanel/GoalPanel/GoalText";
	const string Quit = "click " + UI + "PauseMenuPanel/QuitButton", Pause = "click " + UI + "SystemPanel/PauseButton";
	const string Emp = "click " + Station + "EMPButton", Nova = "click " + Station + "NovaButton", Scout = "active Enemies/EnemyFighter(Clone)";
	// Build bar buttons, in StructureType order from the power node.
	const int Node = 0, Miner = 1, Laser = 2, Missile = 3, Interceptor = 4, Repair = 6, Radar = 8, Railgun = 9, Beam = 11;
	static readonly long Today = DateTime.Now.Ticks / TimeSpan.TicksPerDay;
	const string Bought = "\"SpaceStation\",\"PowerNode\",\"Miner\",\"LaserTurret\",\"MissileTurret\",\"InterceptorTurret\",\"PowerGenerator\",\"RepairStation\",\"Shipyard\",\"Radar\",\"RailgunTurret\",\"Refinery\",\"BeamTurret\"";

	// Level 0 won, every level and endless map open, bucks for one level, every structure and both
	// station abilities bought, and today's quests of the given types at 0 (three slots).
	static string SaveJson(params string[] quests)
	{
		string save = "{\"m_SpaceBucks\":800,\"m_CompletedLevels\":[\"1/1/0\"],\"m_AllLevelsUnlocked\":true,\"m_UnlockedEndlessMaps\":[1,2,3,4,5],"
			+ "\"m_UnlockedStructures\":[" + Bought + "],\"m_PurchasedStructures\":[" + Bought + "],"
			+ "\"m_UnlockedStationAbilities\":[\"EMP\",\"Nova\"],\"m_PurchasedStationAbilities\":[\"EMP\",\"Nova\"]";
		if (quests.Length > 0)
		{
			save += ",\"m_DailyQuestSystemActive\":true,\"m_DailyQuestLastCheckedDay\":" + Today + ",\"m_DailyQuests\":["
				+ string.Join(",", quests.Concat(Enumerable.Repeat("None", 3 - quests.Length)).Select(q => "{\"m_Type\":\"" + q + "\",\"m_DayIssued\":" + Today + "}")) + "]";
		}
		return save + "}";
	}

	static HostRun From(params string[] quests)
	{
		HostRun host = new HostRun();
		File.WriteAllText(host.SavePath, SaveJson(quests));
		return host;
	}

	static string[] Cmd(params object[] parts)
	{
		return parts.SelectMany(p => p is string s ? new[] { s } : (IEnumerable<string>)p).ToArray();
	}

	static IEnumerable<string> Times(int count, params string[] commands) => Enumerable.Repeat(commands, count).SelectMany(c => c);

	// A level (or map) from level select, bought with bucks past the free levels, its opening dialog pages dismissed.
	static string[] Level(string button, int pages)
	{
		string[] buy = { "click LevelSelectCanvas/LevelDetailsPanel/BuyButton", "click LevelSelectCanvas/BuyLevelPanel/panelFrame/BucksBuyBtn", "click ShopManager/ShopCanvas/ShopConfirmationPanel/OKButton" };
		return Cmd("click MainMenuCanvas/CampaignButton", "click LevelSelectCanvas/Content/" + button, int.Parse(Regex.Match(button, "\\d+").Value) > 5 ? buy : new string[0],
			"click LevelSelectCanvas/LevelDetailsPanel/PlayButton", "wait 2", Times(pages, Dialog));
	}

	// Drags a build bar item onto the map and holds it there a moment before letting go.
	static string[] Drag(int item, float x, float y)
	{
		return new[] { "down " + UI + "BuildPanel/BuildButton" + item, FormattableString.Invariant($"move {x:0.##} {y:0.##}"), "wait 0.6", "release" };
	}

	// What the host printed for every run of a command, in order.
	static string[] All(string output, string command)
	{
		string[] lines = output.Split('\n');
		return Enumerable.Range(0, lines.Length).Where(i => lines[i] == "> " + command)
			.Select(i => string.Join("\n", lines.Skip(i + 1).TakeWhile(l => !l.StartsWith("> "))).Trim()).ToArray();
	}

	static int Quest(string output, string type) => int.Parse(Regex.Match(HostRun.After(output, "data"), type + " (\\d+)").Groups[1].Value);

	static int Saved(string save, string field) => int.Parse(Regex.Match(save, "\"" + field + "\": (\\d+)").Groups[1].Value);

	static int Last(string goal) => int.Parse(goal.Split('\n').Last());

	[Fact]
	public void ScriptedWavesKeepTheirOrderAndPauseAndEndlessWavesGrowWithTheWaveNumber()
	{
		// Level 12: after 120 s (objective 1, a dialog) ten scouts come from 280 degrees at 123 s and
		// hold the waves (their pause) until they are destroyed (objective 2); the stealth fighter,
		// 2 s after them in the table, comes 2 s after the next dialog. A node on their side of the
		// station is the first thing they attack. The wave panel slides up and hides 8 s after a wave.
		string panel = "active " + UI + "IncomingWavePanel";
		string output = From("StructuresDestroyed").Run(Cmd(Level("Level12Button", 3), Drag(Node, -5.91f, 1.04f), Speed, "wait 121", Talking, Dialog, Dialog,
			"wait 6", Wave, Count, panel, "wait 10", Talking, Wave, panel, "wait 25", Talking, "active Structures/PowerNode(Clone)", Times(6, Dialog), "wait 3", Wave, Count, panel, "data"));
		Assert.Equal(new[] { "active", "inactive", "active" }, All(output, Talking));
		Assert.Equal(new[] { "active", "inactive", "active" }, All(output, panel));
		Assert.Equal(new[] { "Scouts", "Scouts", "Stealth Fighters" }, All(output, Wave));
		Assert.Equal(new[] { "<color=#FFFFFFFF>10</color> <size=16>X</size>", "<color=#FFFFFFFF>1</color> <size=16>X</size>" }, All(output, Count));
		Assert.Equal("missing Structures/PowerNode(Clone)", HostRun.After(output, "active Structures/PowerNode(Clone)"));
		Assert.Equal(1, Quest(output, "StructuresDestroyed"));
		Assert.Contains("Objective 2 complete!", output);

		// Endless map 4 (no scripted waves): a wave every 22.5 s swung by sin(0.3 x wave) x 30%, so the
		// panel is read 4 s after each of waves 1-6. Types come only from their minimum wave on,
		// and a wave holds the type's quantity factor x the wave number (at least one).
		double[] gaps = { 28.49, 24.49, 26.31, 27.79, 28.79, 29.23 };
		HostRun endless = From();
		output = endless.Run(Cmd("click MainMenuCanvas/CampaignButton", "click LevelSelectCanvas/Content/Endless4Button", "click LevelSelectCanvas/LevelDetailsPanel/PlayButton",
			"wait 2", Speed, gaps.SelectMany(g => new[] { FormattableString.Invariant($"wait {g}"), Wave, Count }), Pause, Quit, "wait 1"));
		string[] names = { "Scouts", "Frigates", "Destroyers", "Stealth Fighters", "Battleships", "Motherships" };
		string[] types = All(output, Wave), counts = All(output, Count);
		Assert.Equal(gaps.Length, types.Length);
		for (int wave = 1; wave <= types.Length; wave++)
		{
			int type = Array.IndexOf(names, types[wave - 1]) + 1;
			Assert.True(type > 0 && wave >= GlobalDefines.ENEMY_MANAGER_MIN_WAVE[type], "wave " + wave + ": " + types[wave - 1]);
			Assert.Contains(">" + Math.Max(1, (int)(GlobalDefines.ENEMY_MANAGER_SPAWN_QUANTITY[type] * wave)) + "<", counts[wave - 1]);
		}
		// Quitting reports the kills the station's guns made.
		string save = File.ReadAllText(endless.SavePath);
		Assert.Contains("\"m_RewardsGameMode\": \"Endless\"", save);
		Assert.True(Saved(save, "m_RewardsEnemiesKilled") > 0);
	}

	[Fact]
	public void EachTurretTypeDestroysTheScoutThatAttacksIt()
	{
		// Level 2 (no random asteroids): one scout from 200 degrees 20 s after the opening dialog,
		// which holds the waves while a turret is built 17 out on that side on two nodes. The
		// turret is the scout's nearest target, and it stops to shoot out of the station guns'
		// reach: only the turret can destroy it (before the next scout at 45 s).
		string[] names = { "Laser Turret", "Missile Turret", "Interceptor", "Railgun", "Beam Turret" };
		int[] turrets = { Laser, Missile, Interceptor, Railgun, Beam };
		for (int i = 0; i < turrets.Length; i++)
		{
			string output = From("EnemyKills").Run(Cmd(Level("Level2Button", 0), "wait 1", Drag(Node, -2.05f, -5.64f), Drag(Node, -4.1f, -11.28f), Drag(turrets[i], -5.81f, -15.97f),
				Speed, "wait 150", Times(6, Dialog), "wait 21", Wave, Count, Scout, "wait 22.5", Scout, "tap -5.81 -15.97", "text " + Sel + "NameText", "data"));
			Assert.Equal("Scouts", HostRun.After(output, Wave));
			Assert.Contains(">1<", HostRun.After(output, Count));
			Assert.Equal(new[] { "active", "missing Enemies/EnemyFighter(Clone)" }, All(output, Scout));
			Assert.Equal(names[i], HostRun.After(output, "text " + Sel + "NameText"));
			Assert.Equal(1, Quest(output, "EnemyKills"));
		}
	}

	[Fact]
	public void TheStationsEMPStunsItsNovaKillsTheOutpostEMPCoolsDownAndKillsCount()
	{
		// Level 17: twenty scouts in four waves 1 s apart. The EMP takes 70 of the station's 100
		// power and stuns those near; right after it neither ability has its power; the Nova (80)
		// 13 s later destroys all: objective 1 (destroy them) is met.
		HostRun host = From("EMPStunEnemies", "EnemyKills", "FighterKills");
		string output = host.Run(Cmd(Level("Level17Button", 4), "wait 12.6", "tap 0 0", Emp, "wait 0.5", "tap 0 0", Emp, Nova,
			"wait 13", "tap 0 0", Nova, "wait 4", "data", Pause, Quit, "wait 1"));
		Assert.Equal(new[] { "", "cannot click " + Station + "EMPButton (inactive or not interactable)" }, All(output, Emp));
		Assert.Equal(new[] { "cannot click " + Station + "NovaButton (inactive or not interactable)", "" }, All(output, Nova));
		Assert.Contains("Objective 1 complete!", output);
		Assert.True(Quest(output, "EMPStunEnemies") > 0);
		Assert.Equal(20, Quest(output, "EnemyKills"));
		Assert.Equal(20, Quest(output, "FighterKills"));
		Assert.Equal(20, Saved(File.ReadAllText(host.SavePath), "m_RewardsEnemiesKilled"));

		// Level 8: a destroyer from the west (100 s) and three scouts from the north (115 s) attack
		// the friendly outpost at -14,12; its EMP stuns them, then waits 60 s to charge again.
		string fire = "click " + UI + "OutpostsPanel/EMPButton";
		output = From("EMPStunEnemies").Run(Cmd(Level("Level8Button", 4), Speed, "wait 128", "tap -14 12", fire, "wait 1", "tap -14 12", fire,
			"wait 58", "tap -14 12", fire, "wait 2", "tap -14 12", fire, "data"));
		Assert.Equal(new[] { "", "cannot click " + UI + "OutpostsPanel/EMPButton (inactive or not interactable)", "cannot click " + UI + "OutpostsPanel/EMPButton (inactive or not interactable)", "" }, All(output, fire));
		Assert.True(Quest(output, "EMPStunEnemies") >= 3);
	}

	[Fact]
	public void AShipyardBuildsFightersForCrystalLaunchesSwitchesAndRepairsThem()
	{
		// Level 3: power the shipyard at -10,-6 (objective 1), build 4 fighters (objective 2: 475
		// crystal pays for 4 at 100, not a fifth), cycle the behaviour; then the waves come and the
		// fighters defend (objective 3: 30 kills), coming back to be repaired.
		string build = "click " + Yard + "BuildFighterButton", mode = "text " + Yard + "BehaviourButton/Text", fighters = "text " + Yard + "NumFightersText";
		string repair = "active Structures/ShipyardObjective/shipyard/shipyard_repair";
		string output = From("BuildFriendlyFighters").Run(Cmd(Level("Level3Button", 2), "wait 2", Drag(Node, -5f, -3f), "wait 45", Times(3, Dialog), Goal,
			"tap -10 -6", fighters, Times(5, build), fighters, mode, Times(3, "click " + Yard + "BehaviourButton", mode), "wait 32", Times(3, Dialog), Goal, Speed,
			Times(16, "wait 5", repair, Goal), "data"));
		string[] goals = All(output, Goal), builds = All(output, build);
		Assert.Equal("4", goals[0].Split('\n').Last());
		Assert.Equal(new[] { "0/4", "4/4" }, All(output, fighters));
		Assert.Equal(new[] { "", "", "", "" }, builds.Take(4).ToArray());
		Assert.StartsWith("cannot click", builds[4]);
		Assert.Equal(new[] { "Defending", "Repairing", "Attacking", "Defending" }, All(output, mode));
		Assert.Contains("Objective 2 complete!", output);
		// Launched: 4, and any rebuilt (for free) after being shot down.
		Assert.True(Quest(output, "BuildFriendlyFighters") >= 4);
		Assert.Equal(30, Last(goals[1]));
		Assert.True(Last(goals.Last()) <= 20, goals.Last());
		Assert.Contains("active", All(output, repair));
	}

	[Fact]
	public void RepairDronesKeepADamagedStructureStandingAndRadarRevealsStealthFighters()
	{
		// Level 2, built while the opening dialog holds the waves: nodes 6, 12 and 17 out at 200
		// degrees and a repair station at -8,-12 (range 10). The first scout stops out of the station
		// guns' reach to shoot the unarmed far node; its 20 health lasts 40 s of that fire, but the
		// drone leaves the (undamaged) repair station it docks at for it and heals it.
		string output = From().Run(Cmd(Level("Level2Button", 0), "wait 1", Drag(Node, -2.05f, -5.64f), Drag(Node, -4.1f, -11.28f), Drag(Node, -5.81f, -15.97f),
			Drag(Repair, -8f, -12f), Speed, "wait 150", Times(6, Dialog), "wait 35", Scout, "wait 44", Scout, "tap -5.81 -15.97", "active " + UI + "SelectedObjectPanel",
			"text " + Sel + "SellButton/Price"));
		Assert.Equal(new[] { "active", "active" }, All(output, Scout));
		Assert.Equal("active", HostRun.After(output, "active " + UI + "SelectedObjectPanel"));
		// 25 crystal x health share x 3/4.
		Assert.InRange(int.Parse(HostRun.After(output, "text " + Sel + "SellButton/Price")), 15, 18);

		// Level 16: two stealth fighters come from the west at 180 s and two from 140 degrees 5 s
		// later. Cloaked, the guns cannot see them; a radar at -5.5,0 reveals them near and the
		// station's guns destroy them.
		string seen = "active Enemies/EnemyStealthFighter(Clone)/nme_fighter";
		string bonus = "text " + Sel + "Bonus/RangeText";
		output = From().Run(Cmd(Level("Level16Button", 5), Drag(Radar, -5.5f, 0f), Speed, "wait 183", Times(24, "wait 1", seen), "wait 10", seen,
			"tap -5.5 0", bonus, "click " + Sel + "UpgradeButton", "tap -5.5 0", bonus));
		string[] polls = All(output, seen);
		Assert.Equal("inactive", polls[0]);
		Assert.Contains("active", polls);
		Assert.Equal("missing " + seen.Substring(7), polls.Last());
		// Its detection range of 20 grows by 3 a level: the next level's bonus is 3/20, then 3/23.
		Assert.Equal(new[] { "+15%", "+13%" }, All(output, bonus));
	}

	[Fact]
	public void TheOnlinePanelFindsAnOwnedSectorAndOnline1IsWonByMiningEveryAsteroid()
	{
		// The game's server (sectors.json) holds an unowned sector and a small owned one: 150 crystal
		// left, so one or two small asteroids within 20 of the station; the owner's base goes 40 out
		// and the sector's laser defence (SectorData) at -12,-12.
		HostRun host = From();
		File.WriteAllText(Path.Combine(host.DataDir, "sectors.json"), "{\"sectors\":[" + Sector("Home", "", 5000) + "," + Sector("Rim", "rival", 150) + "]}");
		string panel = "LevelSelectCanvas/OnlineGamePanel/", victory = "active " + UI + "VictoryPanel";
		string[] labels = { "InfoPanel/ConnectedLabel", "InfoPanel/PlayerAuthenticatedLabel", "InfoPanel/PlayerNameLabel", "InfoPanel/PlayerIDLabel", "SectorPanel/NameLabel" };
		// Just in, the station has no power for a Nova; three, 20 s apart, destroy the defence. Then,
		// as a player would, every 2 s: a miner beside each asteroid where `where` shows it (nodes
		// evenly between when it is far), built again when gone; a Nova when scouts stop out of the
		// guns' reach; on the victory, on to the battle report.
		string output = host.Run(Cmd("click MainMenuCanvas/CampaignButton", "click LevelSelectCanvas/OnlineGameButton", "wait 0.5", labels.Select(l => "text " + panel + l),
			"click " + panel + "FindSectorButton", "text " + panel + "SectorPanel/NameLabel", "text " + panel + "SectorPanel/CrystalLabel", "text " + panel + "SectorPanel/OwnedPlayerLabel",
			"click " + panel + "PlayButton", "wait 2", "where OpponentStructures", "tap 0 0", Nova, Times(3, "wait 20", "tap 0 0", Nova), "wait 5", "where OpponentStructures", "where Asteroids", Speed), seen =>
		{
			if (seen.Contains("> data") || All(seen, victory).Length > 150)
			{
				return null;
			}
			if (seen.Contains("> " + victory) && HostRun.After(seen, victory) == "active")
			{
				return new[] { "tap 0 0", "wait 2", "active BattleReportCanvas", "data" };
			}
			// Once the last asteroid is mined out, nothing more until the victory shows.
			if (seen.Contains("Objective 1 complete!"))
			{
				return Cmd("wait 2", victory);
			}
			List<string> next = new List<string>();
			if (seen.Contains("> where Enemies") && Where(seen, "Enemies").Any(e => e.magnitude > 18f && e.magnitude < 36f))
			{
				next.AddRange(new[] { "tap 0 0", Nova });
			}
			Vector3[] built = seen.Contains("> where Structures") ? Where(seen, "Structures") : new Vector3[0];
			foreach (Vector3 asteroid in Where(seen, "Asteroids"))
			{
				Vector3 spot = asteroid - asteroid.normalized * 2.2f;
				int nodes = (int)Math.Ceiling(spot.magnitude / 7.5f) - 1;
				for (int k = 0; k <= nodes; k++)
				{
					Vector3 at = k < nodes ? spot * (k + 1) / (nodes + 1) : spot;
					if (!built.Any(b => (b - at).magnitude < 1.5f))
					{
						next.AddRange(Drag(k < nodes ? Node : Miner, at.x, at.y));
					}
				}
			}
			return Cmd(next, "wait 2", "where Structures", "where Enemies", victory);
		});
		Assert.Equal(new[] { "Connected", "Yes", GSLocalServer.PlayerDisplayName, GSLocalServer.PlayerId }, labels.Take(4).Select(l => HostRun.After(output, "text " + panel + l)).ToArray());
		Assert.Equal(new[] { "Home", "Rim" }, All(output, "text " + panel + "SectorPanel/NameLabel"));
		Assert.Equal("150", HostRun.After(output, "text " + panel + "SectorPanel/CrystalLabel"));
		Assert.Equal("rival", HostRun.After(output, "text " + panel + "SectorPanel/OwnedPlayerLabel"));
		string[] opponent = All(output, "where OpponentStructures");
		Assert.InRange(Where(opponent[0]).First().magnitude, 39.9f, 40.1f);
		Assert.EndsWith("\nOpponentLaserDefense(Clone) -12.0 -12.0", opponent[0]);
		Assert.StartsWith("cannot click", All(output, Nova)[0]);
		Assert.DoesNotContain("LaserDefense", opponent[1]);
		Assert.Equal("active", HostRun.After(output, victory));
		Assert.Contains("Objective 1 complete!", output);
		Assert.Equal("active", HostRun.After(output, "active BattleReportCanvas"));
		Assert.Contains(" Online\n", HostRun.After(output, "data"));
		string save = File.ReadAllText(host.SavePath);
		Assert.Contains("\"m_RewardsGameMode\": \"Online\"", save);
		Assert.Contains("\"m_RewardsSuccess\": true", save);
	}

	static string Sector(string name, string owner, long crystal)
	{
		return "{\"name\":\"" + name + "\",\"ownerPlayerID\":\"" + owner + "\",\"crystalCurrent\":" + crystal + ",\"crystalTotal\":4000,\"crystalSeed\":7}";
	}

	// The world x y of each object `where` printed (its last run for that path, or a printed block).
	static Vector3[] Where(string output, string path = null)
	{
		string lines = path == null ? output : HostRun.After(output, "where " + path);
		return lines.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(' ')).Select(w => new Vector3(float.Parse(w[^2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(w[^1], System.Globalization.CultureInfo.InvariantCulture), 0f)).ToArray();
	}

	// The host in this process with a level chosen by name, its first second played.
	static GameHost InLevel(string level, List<string> log, string save)
	{
		string dir = InProcess.NewDir();
		File.WriteAllText(Path.Combine(dir, "save.json"), save);
		GameHost host = new GameHost(dir, log.Add);
		LevelDefinitionManager.SetLevel(level);
		host.Exec("scene Level");
		host.Wait(1f);
		return host;
	}

	[Fact]
	public void DamageBelowZeroKillsOnce()
	{
		List<string> log = new List<string>();
		GameHost host = InLevel("Endless1", log, SaveJson());
		GameObject fighter = UnityEngine.Object.Instantiate(Prefabs.Enemies[(int)EnemyType.Fighter - 1], new Vector3(40f, 0f, -2f), Quaternion.identity);
		GameObject destroyer = UnityEngine.Object.Instantiate(Prefabs.Enemies[(int)EnemyType.Destroyer - 1], new Vector3(-40f, 0f, -2f), Quaternion.identity);
		host.Frames(2);
		foreach (GameObject enemy in new[] { fighter, destroyer })
		{
			Health health = enemy.GetComponent<Health>();
			health.ChangeHealth(-1000f);
			health.ChangeHealth(-5f);
			Assert.Equal(0f, health.GetCurrentHealth());
		}
		Assert.Equal(1, PlayerManager.GetEnemiesKilledType(EnemyType.Fighter));
		Assert.Equal(1, PlayerManager.GetEnemiesKilledType(EnemyType.Destroyer));
		// The fighter explodes at once; the destroyer, no longer a target, spirals down first.
		host.Frames(1);
		Assert.True(fighter == null);
		Assert.False(destroyer == null);
		Assert.Equal("Untagged", destroyer.tag);
		host.Wait(2f);
		Assert.True(destroyer == null);
		Assert.Equal(2, PlayerManager.GetEnemiesKilledTotal());
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}
}
