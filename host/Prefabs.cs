/*
 * Builds every prefab in code through Build, which fills the public static fields that the scenes
 * read. Effects, UI and shot prefabs are built first, because the weapon helpers store the shot
 * fields by reference. Then come the asteroid, the structures, the enemies and the outposts. The
 * helpers nest, Thing under Unit under Structure under Turret, and Gun pairs a Targeting with a
 * Weapon under one group ID, so one object can carry several guns. Structure and Enemy write
 * straight into the Structures and Enemies arrays, which StructurePrefabs and EnemyPrefabs
 * allocate before their first call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The prefabs of the Level and Online1 scenes: assets that survive scene loads, built once and kept
// here (built again once EngineHost.Reset has destroyed them). Each carries the components, children
// and field values its code fetches; values the code does not fix (health, ranges, speeds, prices)
// are plain ones. No art: renderers only where the code needs one.
public static class Prefabs
{
	public static GameObject LoadingScreen, BuildButton, Bar, BarTimer, BarResource, Asteroid;
	public static GameObject FriendlyOutpost, EnemyOutpost, OpponentBase, OpponentLaserDefense;
	// Structures by StructureType; the build bar lists them from the power node on.
	public static GameObject[] Structures, BuildBar;
	// Enemies by EnemyType - 1: Fighter, Frigate, Destroyer, StealthFighter, BattleShip, MotherShip.
	public static GameObject[] Enemies;
	public static GameObject BuildFX, CantPlace, CloakFX, EMP, ExplosionSmall, ExplosionLarge, Flare, HealFX, LaserImpact, MuzzleFlash,
		Nova, PowerBoost, RadarPing, RailImpact, SmokePlume, SmokeTrail, SpaceGem, StationWarp, ActiveAudio, BuildAudio, Invincibility, Status, Warp;

	/// <summary>
	/// Shot prefabs stay private, because only Gun calls in this class hand them to
	/// Weapon.m_WeaponPrefab.
	/// </summary>
	static GameObject LaserShot, Missile, RailShot, BeamShot, HealBeam, EnemyLaserShot, EnemyMissile;

	public static void Build()
	{
		// Unity's bool test on the station prefab is false once that object is destroyed. After
		// EngineHost.Reset the whole set is rebuilt even though the array still exists. While the
		// station lives, a second call does nothing.
		if (Structures != null && Structures[(int)StructureType.SpaceStation])
		{
			return;
		}
		// Order matters: Shots sets LaserShot and the other shot fields that later Gun calls
		// store. Guns built before it would hold null on a first build, or destroyed objects on a
		// rebuild.
		Effects();
		Ui();
		Shots();
		Asteroid = Thing("Asteroid", "Asteroid", "Neutral");
		Kit.Add<SphereCollider>(Asteroid);
		// The rock, broken, glow and three crystal objects are children of the asteroid, assigned
		// to the store's fields. Only the rock gets a mesh renderer.
		CrystalStore store = Kit.Add<CrystalStore>(Asteroid);
		store.m_AsteroidObject = Kit.Obj("Rock", Asteroid);
		Kit.Add<MeshRenderer>(store.m_AsteroidObject);
		store.m_AsteroidBrokenObject = Kit.Obj("Broken", Asteroid);
		store.m_GemGlowObject = Kit.Obj("GemGlow", Asteroid);
		store.m_CrystalObject = new[] { Kit.Obj("Crystal0", Asteroid), Kit.Obj("Crystal1", Asteroid), Kit.Obj("Crystal2", Asteroid) };
		StructurePrefabs();
		EnemyPrefabs();

		// Outposts and opponent structures are plain units with one group-0 gun whose firing range
		// is 0. They fire at whatever their targeting picks within 12 to 14 units.
		FriendlyOutpost = Unit<FriendlyOutpostController>("FriendlyOutpost", "Friendly", "Friendly", 150f, 3f);
		Gun(FriendlyOutpost, 0, LaserShot, 1f, 1f, 0f, 0f, 12f, "Enemy");
		EnemyOutpost = Unit<ObjectController>("EnemyOutpost", "EnemyStructure", "EnemyStructure", 200f, 4f);
		Gun(EnemyOutpost, 0, EnemyLaserShot, 1f, 1f, 0f, 0f, 14f, "Friendly");
		OpponentBase = Unit<ObjectController>("OpponentBase", "EnemyStructure", "EnemyStructure", 300f, 5f);
		Gun(OpponentBase, 0, EnemyLaserShot, 1f, 2f, 0f, 0f, 14f, "Friendly");
		OpponentLaserDefense = Unit<ObjectController>("OpponentLaserDefense", "EnemyStructure", "EnemyStructure", 60f, 2f);
		Gun(OpponentLaserDefense, 0, EnemyLaserShot, 0.8f, 1f, 0f, 0f, 12f, "Friendly");
	}

	static GameObject Thing(string name, string tag = null, string layer = null)
	{
		// Tag and layer are optional, and null keeps what Kit.Prefab gave. The layer is looked up
		// by name, so that name must exist among the project's layers.
		GameObject go = Kit.Prefab(name);
		if (tag != null)
		{
			go.tag = tag;
		}
		if (layer != null)
		{
			go.layer = LayerMask.NameToLayer(layer);
		}
		return go;
	}

	static ParticleSystem Particles(GameObject go, float duration, bool loop)
	{
		ParticleSystem ps = Kit.Add<ParticleSystem>(go);
		// MainModule is a handle onto the system, so setting fields through this local changes the
		// particle system itself.
		ParticleSystem.MainModule main = ps.main;
		main.loop = loop;
		main.duration = duration;
		// Start lifetime equals duration, so each particle lives one full cycle, for example 0.5 s
		// for the small explosion.
		main.startLifetime = duration;
		return ps;
	}

	static GameObject UiPrefab(string name, params string[] parts)
	{
		GameObject go = Kit.Prefab(name);
		// Each part name becomes one UI child, in the order given.
		go.AddComponent<RectTransform>();
		foreach (string part in parts)
		{
			Kit.UI(part, go);
		}
		return go;
	}

	static void Effects()
	{
		BuildFX = Thing("BuildFX");
		Particles(BuildFX, 1f, true);
		CantPlace = Thing("CantPlace");
		CloakFX = Thing("CloakFX");
		EMP = Thing("EMP");
		Kit.Add<WeaponEMPController>(EMP);
		Kit.Add<MeshRenderer>(Kit.Obj("Ring", EMP));
		ExplosionSmall = Thing("ExplosionSmall");
		Particles(ExplosionSmall, 0.5f, false);
		Kit.Add<ExplosionFX>(ExplosionSmall);
		ExplosionLarge = Thing("ExplosionLarge");
		Particles(ExplosionLarge, 1f, false);
		Kit.Add<ExplosionFX>(ExplosionLarge).m_LargeExplosionSFX = true;
		Flare = Thing("Flare");
		Kit.Add<SpriteRenderer>(Flare);
		Kit.Add<FlareFX>(Flare);
		HealFX = Thing("HealFX");
		Particles(HealFX, 1f, true);
		LaserImpact = Thing("LaserImpact");
		Kit.Add<SpriteRenderer>(LaserImpact);
		Kit.Add<LaserImpactFX>(LaserImpact).m_Duration = 0.2f;
		MuzzleFlash = Thing("MuzzleFlash");
		Kit.Add<MuzzleFlashFX>(MuzzleFlash);
		Nova = Thing("Nova");
		Kit.Add<WeaponNovaController>(Nova);
		Kit.Add<MeshRenderer>(Kit.Obj("Shell", Nova));
		PowerBoost = Thing("PowerBoost");
		Particles(PowerBoost, 1f, true);
		RadarPing = Thing("RadarPing");
		RailImpact = Thing("RailImpact");
		Particles(RailImpact, 0.3f, true);
		Kit.Add<RailImpactFX>(RailImpact);
		SmokePlume = Thing("SmokePlume");
		Particles(SmokePlume, 1f, true);
		SmokeTrail = Thing("SmokeTrail");
		Particles(SmokeTrail, 1f, true);
		Kit.Add<SmokeTrailFX>(SmokeTrail);
		SpaceGem = Thing("SpaceGemPickup", null, "Pickup");
		Kit.Add<SphereCollider>(SpaceGem).radius = 1f;
		Kit.Add<Pickup>(SpaceGem).m_Type = Pickup.Type.SpaceGem;
		StationWarp = Thing("StationWarp");
		Kit.Add<WarpFX>(StationWarp);
		ActiveAudio = Thing("StructureActiveAudio");
		Kit.Add<AudioSource>(ActiveAudio).playOnAwake = false;
		BuildAudio = Thing("StructureBuildAudio");
		Kit.Add<AudioSource>(BuildAudio).playOnAwake = false;
		Invincibility = Thing("Invincibility");
		Kit.Add<InvincibilityFX>(Invincibility);
		Status = Thing("StructureStatus");
		StructureStatus status = Kit.Add<StructureStatus>(Status);
		status.m_DisabledObject = Kit.Obj("Disabled", Status);
		status.m_FullObject = Kit.Obj("Full", Status);
		status.m_PowerLowObject = Kit.Obj("PowerLow", Status);
		Warp = Thing("Warp");
		Kit.Add<WarpFX>(Warp);
	}

	static void Ui()
	{
		LoadingScreen = UiPrefab("LoadingScreen", "Screen");
		Kit.Add<Canvas>(LoadingScreen);
		Kit.Add<LoadingScreen>(LoadingScreen).m_Screen = Kit.Path(LoadingScreen, "Screen");

		// The name must not end in a digit: GameUIManager appends the build bar index and reads it back.
		BuildButton = UiPrefab("BuildButton");
		Kit.Add<Button>(BuildButton);
		Kit.Add<EventTrigger>(BuildButton);
		UIBuildButton button = Kit.Add<UIBuildButton>(BuildButton);
		button.m_Icon = Kit.Image("Icon", BuildButton);
		button.m_IconAnimator = Kit.Add<Animator>(button.m_Icon.gameObject);
		button.m_ItemName = Kit.Text("Name", BuildButton);
		button.m_Price = Kit.Text("Price", BuildButton);

		// The full bar gets both power icons, the timer bar only the drain icon, and the resource
		// bar none. All three then get BG and FG images after those icons.
		Bar = UiPrefab("UIBar", "PowerIcon", "PowerDrainIcon");
		BarTimer = UiPrefab("UIBarTimer", "PowerDrainIcon");
		BarResource = UiPrefab("UIBarResource");
		foreach (GameObject bar in new[] { Bar, BarTimer, BarResource })
		{
			Kit.Image("BG", bar);
			Kit.Image("FG", bar);
		}
	}

	static GameObject Shot(string name, string tag, float speed, float acceleration, float damageRange, ProjectileController.ImpactType impact, AudioManager.ManagedSFX sfx)
	{
		// The one string serves as both tag and layer, so FriendlyProjectile and EnemyProjectile
		// must exist as both.
		GameObject go = Thing(name, tag, tag);
		ProjectileController p = Kit.Add<ProjectileController>(go);
		p.m_Speed = speed;
		p.m_Acceleration = acceleration;
		p.m_DamageRange = damageRange;
		p.m_ImpactType = impact;
		p.m_SFXType = sfx;
		return go;
	}

	static GameObject Beam(string name, float flare, float force, AudioManager.ManagedSFX sfx)
	{
		GameObject go = Thing(name, "FriendlyProjectile", "FriendlyProjectile");
		Kit.Add<LineRenderer>(go);
		WeaponBeamController beam = Kit.Add<WeaponBeamController>(go);
		beam.m_FlareSize = flare;
		beam.m_PhysicsForce = force;
		beam.m_SFXType = sfx;
		return go;
	}

	static void Shots()
	{
		// Lasers and rails keep a fixed speed and no damage range. Missiles start slower,
		// accelerate, and carry a damage range: 2.5 for friendly missiles and 1.5 for enemy
		// missiles.
		LaserShot = Shot("LaserShot", "FriendlyProjectile", 40f, 0f, 0f, ProjectileController.ImpactType.Laser, AudioManager.ManagedSFX.Laser1);
		Missile = Shot("Missile", "FriendlyProjectile", 20f, 20f, 2.5f, ProjectileController.ImpactType.None, AudioManager.ManagedSFX.Missile1);
		RailShot = Shot("RailShot", "FriendlyProjectile", 80f, 0f, 0f, ProjectileController.ImpactType.Rail, AudioManager.ManagedSFX.RailGun1);
		EnemyLaserShot = Shot("EnemyLaserShot", "EnemyProjectile", 30f, 0f, 0f, ProjectileController.ImpactType.Laser, AudioManager.ManagedSFX.EnemyLaser1);
		EnemyMissile = Shot("EnemyMissile", "EnemyProjectile", 12f, 10f, 1.5f, ProjectileController.ImpactType.None, AudioManager.ManagedSFX.EnemyMissile1);
		BeamShot = Beam("BeamShot", 0.6f, 5f, AudioManager.ManagedSFX.BeamTurret1);
		// The repair drones' beam: negative damage heals what it hits.
		HealBeam = Beam("HealBeam", 0f, 0f, AudioManager.ManagedSFX.None);
	}

	// A weapon and its targeting of the same group: it fires shots at the nearest object with one of the
	// tags in targeting range (a firing range of 0 fires at any range the targeting gives).
	static Weapon Gun(GameObject go, int group, GameObject shot, float reload, float damage, float range, float power, float targetRange, params string[] tags)
	{
		// Both components get the same group ID. Another call with a different group on the same
		// object adds a second pair, as the interceptor and battleship do.
		Targeting targeting = Kit.Add<Targeting>(go);
		targeting.m_GroupID = group;
		targeting.m_TargetTags = tags;
		targeting.m_TargetRangeMax = targetRange;
		Weapon weapon = Kit.Add<Weapon>(go);
		weapon.m_GroupID = group;
		weapon.m_WeaponPrefab = shot;
		weapon.m_ReloadTime = reload;
		weapon.m_ShotDamage = damage;
		weapon.m_FiringRangeMax = range;
		weapon.m_PowerRequiredPerShot = power;
		// The Weapon is returned so callers can then set its shot pattern, lifetime or tag
		// override.
		return weapon;
	}

	// An object with health and a collider: the base of structures, outposts and units.
	static GameObject Unit<T>(string name, string tag, string layer, float health, float size) where T : ObjectController
	{
		GameObject go = Thing(name, tag, layer);
		// A cube collider of side size, for example 5 for the station.
		Kit.Add<BoxCollider>(go).size = new Vector3(size, size, size);
		Kit.Add<Health>(go).m_HealthMax = health;
		Kit.Add<MaterialManager>(go);
		Kit.Add<T>(go);
		return go;
	}

	// A structure: controller, health, collider, materials, power node and upgrade markers; its build
	// price is the first upgrade price, and each upgrade adds range and effect.
	static T Structure<T>(StructureType type, string display, float health, float size, int price, float range, float effect) where T : StructureController
	{
		GameObject go = Unit<T>(type.ToString(), "Friendly", "Friendly", health, size);
		PowerNode node = Kit.Add<PowerNode>(go);
		// the station, nodes and generators relay power; the others only plug into a relay nearby
		bool relay = type == StructureType.SpaceStation || type == StructureType.PowerNode || type == StructureType.PowerGenerator;
		// The station gets 8 links reaching 8 units. Power nodes and generators get 6 links
		// reaching 8. Every other structure gets 2 links reaching 4.
		node.m_MaxLinks = type == StructureType.SpaceStation ? 8 : relay ? 6 : 2;
		node.m_LinkRange = relay ? 8f : 4f;
		T controller = go.GetComponent<T>();
		controller.m_DisplayName = display;
		// The range and damage arrays are indexed alongside the prices, so they must be at least
		// as long. Index 0 costs price and adds nothing. Index i above 0 costs price times i, so a
		// price of 80 gives 80, 80, 160, 240 for indices 0 to 3.
		for (int i = 0; i < controller.m_UpgradeCrystalPrices.Length; i++)
		{
			controller.m_UpgradeCrystalPrices[i] = price * (i == 0 ? 1 : i);
			controller.m_UpgradeRangeIncrease[i] = i == 0 ? 0f : range;
			controller.m_UpgradeDamageIncrease[i] = i == 0 ? 0f : effect;
		}
		GameObject markers = Kit.Obj("Upgrades", go);
		// Three marker children, Upgrade1 to Upgrade3, are handed to UIUpgrade in that order.
		Kit.Add<UIUpgrade>(markers).m_LevelObjects = new[] { Kit.Obj("Upgrade1", markers), Kit.Obj("Upgrade2", markers), Kit.Obj("Upgrade3", markers) };
		// Needs Structures allocated first. A later structure of the same type replaces this one.
		Structures[(int)type] = go;
		return controller;
	}

	static PowerBattery Battery(GameObject go, float max, float charge)
	{
		PowerBattery battery = Kit.Add<PowerBattery>(go);
		battery.m_PowerMax = max;
		battery.m_ChargeSpeed = charge;
		return battery;
	}

	// A turret: battery, a turning head, and its main gun (aimed at enemies unless tags are given).
	static void Turret<T>(StructureType type, string display, float health, int price, GameObject shot, float reload, float damage, float power, float range, float effect, params string[] tags) where T : StructureController
	{
		// Every turret has size 1.5, a range gain of 1.5 per upgrade, and a battery of 10 charging
		// at 2. Only the effect gain comes from the caller.
		GameObject go = Structure<T>(type, display, health, 1.5f, price, 1.5f, effect).gameObject;
		Battery(go, 10f, 2f);
		Kit.Add<TurretRotator>(go).m_TurretObject = Kit.Obj("Turret", go).transform;
		// Firing range 0 leaves range to the targeting, so the caller's range is the targeting
		// range.
		Weapon weapon = Gun(go, 0, shot, reload, damage, 0f, power, range, tags.Length > 0 ? tags : new[] { "Enemy" });
		// Shots are told apart by reference to the prefab fields. Only turrets given Missile get
		// the upward launch velocity, and only BeamShot turrets get a 1.5 s shot lifetime.
		if (shot == Missile)
		{
			weapon.m_ShotPattern = new[] { new Weapon.FiringPattern { localVelocity = new Vector3(0f, 6f, 0f) } };
		}
		if (shot == BeamShot)
		{
			weapon.m_ShotLifetime = 1.5f;
		}
	}

	static void StructurePrefabs()
	{
		// Sized by StructureType.Max, so each type below Max has a slot for Structure to fill.
		Structures = new GameObject[(int)StructureType.Max];

		// The station costs 0 and gains no range or effect from upgrades. Its damage effect is
		// parented to itself with coefficient 0.5. Its own generator has speed 4 and maximum 100.
		GameObject station = Structure<StructureSpaceStationController>(StructureType.SpaceStation, "Space Station", 200f, 5f, 0, 0f, 0f).gameObject;
		station.GetComponent<Health>().m_DamageFX = new[] { new Health.DamageFX { parent = station, healthCoef = 0.5f } };
		PowerGenerator generator = Kit.Add<PowerGenerator>(station);
		generator.m_PowerGenSpeed = 4f;
		generator.m_PowerMax = 100f;
		// The station's defence guns: direct children, so the defence damage upgrade finds them.
		for (int i = 0; i < 2; i++)
		{
			// Gun 0 sits at x = -2 and gun 1 at x = +2. Their shots carry the FriendlyProjectile
			// tag through m_TagOverride.
			GameObject gun = Kit.Obj("DefenceGun" + i, station, new Vector3(i == 0 ? -2f : 2f, 0f, 0f));
			Gun(gun, 0, LaserShot, 0.8f, 1f, 0f, 0f, 20f, "Enemy").m_TagOverride = "FriendlyProjectile";
		}

		Structure<StructurePowerNodeController>(StructureType.PowerNode, "Power Node", 20f, 1f, 25, 0f, 0f);

		GameObject miner = Structure<StructureMinerController>(StructureType.Miner, "Miner", 40f, 1.5f, 100, 0f, 1f).gameObject;
		Battery(miner, 20f, 2f);
		Miner mining = Kit.Add<Miner>(miner);
		mining.m_MiningSpeed = 5f;
		mining.m_StorageSize = 50f;
		// This Targeting keeps the default group and picks asteroids within 5 units. No Weapon
		// shares it.
		Targeting asteroids = Kit.Add<Targeting>(miner);
		asteroids.m_TargetTags = new[] { "Asteroid" };
		asteroids.m_TargetRangeMax = 5f;

		Turret<StructureLaserTurretController>(StructureType.LaserTurret, "Laser Turret", 50f, 80, LaserShot, 0.5f, 1f, 0.5f, 12f, 0.5f);
		Turret<StructureMissileTurretController>(StructureType.MissileTurret, "Missile Turret", 60f, 150, Missile, 2f, 4f, 2f, 16f, 1f);
		Turret<StructureRailgunTurretController>(StructureType.RailgunTurret, "Railgun", 70f, 300, RailShot, 3f, 10f, 4f, 25f, 3f);
		Turret<StructureBeamTurretController>(StructureType.BeamTurret, "Beam Turret", 60f, 250, BeamShot, 2.5f, 6f, 3f, 12f, 1.5f);
		// Three guns; the persistent upgrade decides how many Awake keeps.
		Turret<StructureInterceptorTurretController>(StructureType.InterceptorTurret, "Interceptor", 50f, 150, LaserShot, 0.3f, 0.5f, 0.2f, 10f, 0f, "EnemyProjectile", "Enemy");
		// Groups 1 and 2 repeat group 0's stats and targets on the same object.
		for (int group = 1; group < 3; group++)
		{
			Gun(Structures[(int)StructureType.InterceptorTurret], group, LaserShot, 0.3f, 0.5f, 0f, 0.2f, 10f, "EnemyProjectile", "Enemy");
		}

		GameObject gen = Structure<StructureGeneratorController>(StructureType.PowerGenerator, "Power Generator", 60f, 2f, 150, 0f, 0.5f).gameObject;
		PowerGenerator power = Kit.Add<PowerGenerator>(gen);
		power.m_PowerGenSpeed = 1.5f;
		power.m_PowerMax = 50f;
		Kit.Add<Animation>(Kit.Obj("Spinner", gen)).wrapMode = WrapMode.Loop;

		StructureRepairStationController repair = Structure<StructureRepairStationController>(StructureType.RepairStation, "Repair Station", 60f, 2f, 200, 2f, 1f);
		Battery(repair.gameObject, 20f, 2f);
		GameObject bays = Kit.Obj("repairstation", repair.gameObject);
		for (int i = 1; i <= 4; i++)
		{
			// Bays 1 to 4 sit at (-1.5, 1.5), (1.5, 1.5), (-1.5, -1.5) and (1.5, -1.5). Even
			// numbers go right, and the first two go up.
			GameObject bay = Kit.Obj("repair_dockBayParent" + i, bays, new Vector3(i % 2 == 0 ? 1.5f : -1.5f, i <= 2 ? 1.5f : -1.5f, 0f));
			Kit.Obj("repair_dockBay_active", bay);
			Kit.Obj("repair_dockBay_position", bay);
		}
		GameObject drone = Thing("RepairDrone");
		Kit.Add<SphereCollider>(drone).radius = 0.4f;
		Kit.Add<Health>(drone).m_HealthMax = 6f;
		Kit.Add<MovementVelocity>(drone).m_MaxSpeed = 6f;
		Kit.Add<FriendlyUnitController>(drone);
		// an instant beam: its negative damage heals at once (a beam over time only deals positive damage)
		Gun(drone, 0, HealBeam, 1f, -2f, 4f, 0f, 10f, "Friendly").m_TagOverride = "FriendlyProjectile";
		repair.m_RepairDronePrefab = drone;

		StructureShipyardController shipyard = Structure<StructureShipyardController>(StructureType.Shipyard, "Shipyard", 80f, 2.5f, 250, 3f, 2f);
		Battery(shipyard.gameObject, 20f, 2f);
		GameObject yard = Kit.Obj("shipyard", shipyard.gameObject);
		// Names and nesting are kept as given, with dummy_fighter inside Dummy_fighter.
		Kit.Obj("dummy_fighter", Kit.Obj("Dummy_fighter", yard));
		Kit.Obj("shipyard_repair", yard);
		Particles(Kit.Obj("particles_build", yard), 1f, true);
		Kit.Add<Animation>(Kit.Obj("shipyard_fighter", yard)).clipLength = 1.5f;
		GameObject fighter = Thing("FriendlyFighter", "Friendly", "Friendly");
		Kit.Add<SphereCollider>(fighter).radius = 0.6f;
		Kit.Add<Health>(fighter).m_HealthMax = 8f;
		// Gravity off and rotation frozen, as for the enemy ships.
		Rigidbody body = Kit.Add<Rigidbody>(fighter);
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		Kit.Add<MovementVelocity>(fighter).m_MaxSpeed = 8f;
		Kit.Add<FUFighterController>(fighter);
		Gun(fighter, 0, LaserShot, 0.6f, 1f, 8f, 0f, 10f, "Enemy");
		shipyard.m_FriendlyFighterPrefab = fighter;
		shipyard.m_RepairBeamPrefab = Thing("RepairBeam");
		Kit.Add<LineRenderer>(shipyard.m_RepairBeamPrefab);
		Kit.Add<RepairBeamFX>(shipyard.m_RepairBeamPrefab);

		StructureRadarController radar = Structure<StructureRadarController>(StructureType.Radar, "Radar", 40f, 1.5f, 150, 3f, 0f);
		Battery(radar.gameObject, 10f, 1f);
		Kit.Add<Radar>(radar.gameObject).m_DetectRangeMax = 20f;
		Kit.Add<Animation>(Kit.Obj("Dish", radar.gameObject)).wrapMode = WrapMode.Loop;

		// One carrier prefab serves both the station's Refinery and the refinery structure's, and
		// it is finished before either takes it.
		GameObject carrier = Thing("CrystalCarrier");
		CrystalCarrierController carry = Kit.Add<CrystalCarrierController>(carrier);
		carry.m_CarrierCapacity = 25f;
		carry.m_CrystalFullObject = Kit.Obj("CrystalFull", carrier);
		carry.m_CrystalsFill = Kit.Obj("CrystalsFill", carrier);
		Kit.Add<Animation>(carry.m_CrystalsFill);
		carry.m_CrystalRelease = Particles(Kit.Obj("CrystalRelease", carrier), 0.5f, false);
		MovementVelocity move = Kit.Add<MovementVelocity>(carrier);
		move.m_MaxSpeed = 6f;
		move.m_Acceleration = 6f;
		// The station's Refinery is added here, not with the station, because the carrier prefab
		// only exists from just above.
		Kit.Add<Refinery>(station).m_CarrierPrefab = carrier;
		GameObject refinery = Structure<StructureRefineryController>(StructureType.Refinery, "Refinery", 80f, 2.5f, 250, 0f, 1f).gameObject;
		Battery(refinery, 20f, 2f);
		Kit.Add<Refinery>(refinery).m_CarrierPrefab = carrier;

		// The build bar is the tail of Structures from PowerNode up to, but not including, Max.
		// Types earlier in the enum are left off.
		BuildBar = new GameObject[(int)StructureType.Max - (int)StructureType.PowerNode];
		System.Array.Copy(Structures, (int)StructureType.PowerNode, BuildBar, 0, BuildBar.Length);
	}

	// An enemy ship: flies with a rigidbody at its speed toward what it targets.
	static GameObject Enemy<T>(string name, EnemyType type, string layer, float health, float radius, float speed) where T : EnemyController
	{
		GameObject go = Thing(name, "Enemy", layer);
		Kit.Add<SphereCollider>(go).radius = radius;
		Rigidbody body = Kit.Add<Rigidbody>(go);
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		// heavier as they are tougher, so that hits and blasts push big ships less
		body.mass = Mathf.Max(1f, health / 10f);
		Kit.Add<Health>(go).m_HealthMax = health;
		Kit.Add<MaterialManager>(go);
		MovementVelocity move = Kit.Add<MovementVelocity>(go);
		move.m_MaxSpeed = speed;
		move.m_Acceleration = speed;
		Kit.Add<T>(go).m_EnemyType = type;
		// Enemies is sized by MotherShip's value and indexed by type - 1, so Fighter takes slot 0
		// and MotherShip the last slot.
		Enemies[(int)type - 1] = go;
		return go;
	}

	// Big ships spiral down, trailing smoke and explosions.
	static void Wreck(GameObject go, bool shake)
	{
		DeathSequence death = Kit.Add<DeathSequence>(go);
		death.m_Time = 1.5f;
		death.m_ExplosionsTime = 0.3f;
		death.m_SmokeTrail = true;
		// The shake flag is the only thing callers vary: off for the destroyer, on for the
		// battleship and mothership.
		death.m_ScreenShake = shake;
	}

	static void EnemyPrefabs()
	{
		Enemies = new GameObject[(int)EnemyType.MotherShip];
		// Kept in a local because the mothership's m_FighterPrefab points at it further down.
		GameObject fighter = Enemy<EnemyController>("EnemyFighter", EnemyType.Fighter, "SmallEnemy", 3f, 0.6f, 6f);
		Gun(fighter, 0, EnemyLaserShot, 1f, 0.5f, 7f, 0f, 20f, "Friendly");
		Gun(Enemy<EnemyController>("EnemyFrigate", EnemyType.Frigate, "Enemy", 12f, 1f, 4f), 0, EnemyMissile, 3f, 3f, 12f, 0f, 24f, "Friendly");
		GameObject destroyer = Enemy<EnemyController>("EnemyDestroyer", EnemyType.Destroyer, "Enemy", 40f, 1.5f, 3f);
		// Three shots per reload, at 0, 0.15 and 0.3 s.
		Gun(destroyer, 0, EnemyLaserShot, 1.5f, 3f, 10f, 0f, 20f, "Friendly").m_ShotPattern = new[]
		{
			new Weapon.FiringPattern(), new Weapon.FiringPattern { delay = 0.15f }, new Weapon.FiringPattern { delay = 0.3f }
		};
		Wreck(destroyer, false);
		GameObject stealth = Enemy<EnemyStealthFighterController>("EnemyStealthFighter", EnemyType.StealthFighter, "SmallEnemy", 5f, 0.6f, 6f);
		// Cloaking plus the nme_fighter_cloaked and nme_fighter children, found by name.
		Kit.Add<Cloaking>(stealth);
		Kit.Obj("nme_fighter_cloaked", stealth);
		Kit.Obj("nme_fighter", stealth);
		Gun(stealth, 0, EnemyLaserShot, 1f, 1f, 7f, 0f, 20f, "Friendly");
		GameObject battleship = Enemy<EnemyController>("EnemyBattleship", EnemyType.BattleShip, "Enemy", 120f, 2.5f, 2f);
		Gun(battleship, 0, EnemyMissile, 2.5f, 4f, 15f, 0f, 30f, "Friendly");
		// Group 0 fires missiles at targets within 30, and group 1 fires lasers at targets within
		// 12.
		Gun(battleship, 1, EnemyLaserShot, 0.8f, 1f, 10f, 0f, 12f, "Friendly");
		Wreck(battleship, true);
		GameObject mothership = Enemy<EnemyMothershipController>("EnemyMothership", EnemyType.MotherShip, "Enemy", 300f, 3.5f, 1.5f);
		Gun(mothership, 0, EnemyLaserShot, 0.6f, 2f, 14f, 0f, 30f, "Friendly");
		mothership.GetComponent<EnemyMothershipController>().m_FighterPrefab = fighter;
		Wreck(mothership, true);
	}
}
