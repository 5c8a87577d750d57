/*
 * Drives game components inside an in-process engine host to check four rules: power reaches a
 * consumer only over enabled, existing link nodes; targeting chooses the nearest tagged object
 * within range; selling refunds crystal by state and health; and an unpaid purchase grants
 * nothing. Each test starts with InProcess.Fresh and builds its objects between BeginSceneBuild
 * and EndSceneBuild. It then advances time in fixed 1/30 s frames and finally checks the captured
 * log for any line containing Exception.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Power network, targeting, selling and billing.
public class RuleTests
{
	/// <summary>
	/// Every test object lies on the x axis, so distances between objects are just differences in
	/// x.
	/// </summary>
	static GameObject Put(string name, float x, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Adds the component to a fresh untagged object at x and returns the component rather than the
	/// object.
	/// </summary>
	static T Make<T>(string name, float x) where T : Component
	{
		return Put(name, x).AddComponent<T>();
	}

	/// <summary>
	/// Each step advances 1/30 s, so 30 frames are one second of game time, and the durations below
	/// are counted this way.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Step(1f / 30f);
		}
	}

	[Fact]
	public void ConsumerDrawsFromAGeneratorOnlyOverWorkingLinks()
	{
		List<string> log = InProcess.Fresh();
		EngineHost.BeginSceneBuild();
		// Link range 12: the consumer at 20 reaches the generator at 0 only through the relay at 10.
		PowerGenerator gen = Make<PowerGenerator>("Generator", 0f);
		// A generation speed of zero keeps the generator's store fixed at 50, so the sum checked
		// below stays at 50 only if power moves between the two and is not created.
		gen.m_PowerGenSpeed = 0f;
		gen.m_Power = 50f;
		PowerNode genNode = gen.gameObject.AddComponent<PowerNode>();
		PowerNode relay = Make<PowerNode>("Relay", 10f);
		PowerBattery battery = Make<PowerBattery>("Consumer", 20f);
		battery.m_ChargeSpeed = 3f;
		PowerNode consumerNode = battery.gameObject.AddComponent<PowerNode>();
		EngineHost.EndSceneBuild();
		// Nodes join the network only after EndSceneBuild, once all three objects exist.
		genNode.AddNodeToNetwork();
		relay.AddNodeToNetwork();
		consumerNode.AddNodeToNetwork();

		// A relay under construction passes no power.
		relay.GetPathFinderNodeObject().SetEnabled(false);
		Frames(30);
		Assert.Equal(0f, battery.GetPower());
		relay.GetPathFinderNodeObject().SetEnabled(true);
		// The route is searched again within CMP_POWER_NODE_PATHFIND_TIME (1 s); charging is 3 per second.
		Frames(60);
		// The route is found within the first of these 2 seconds, and charging runs at 3 per
		// second, so the battery holds between 3 and 6; the extra 0.01 absorbs float rounding.
		Assert.InRange(battery.GetPower(), 3f, 6.01f);
		Assert.Equal(50f, gen.GetPower() + battery.GetPower(), 3);

		// Selling the relay cuts both links: nothing more is drawn.
		Object.Destroy(relay.gameObject);
		// Two frames let the destruction take effect before the held amount is sampled.
		Frames(2);
		float held = battery.GetPower();
		Frames(60);
		Assert.Equal(held, battery.GetPower());
		// The total is still 50, so nothing was lost when the link was cut.
		Assert.Equal(50f, gen.GetPower() + held, 3);
		Assert.DoesNotContain(log, line => line.Contains("Exception"));
	}

	[Fact]
	public void TargetingPicksTheNearestObjectOfItsTagsInRange()
	{
		List<string> log = InProcess.Fresh();
		EngineHost.BeginSceneBuild();
		new GameObject("ObjectCache").AddComponent<ObjectCacheManager>();
		Targeting targeting = Make<Targeting>("Turret", 0f);
		targeting.m_TargetTags = new[] { "Enemy", "EnemyStructure" };
		targeting.m_TargetRangeMax = 10f;
		Put("Friend", 1f, "Friendly");
		GameObject near = Put("Near", -4f, "EnemyStructure");
		GameObject far = Put("Far", 8f, "Enemy");
		Put("OutOfRange", 11f, "Enemy");
		EngineHost.EndSceneBuild();

		// Friend at 1 is closest but its tag is not listed, and OutOfRange at 11 exceeds the
		// maximum of 10. Near at -4 lies 4 away and Far at 8 lies 8 away, so Near wins.
		Frames(2);
		Assert.Same(near, targeting.GetCurrentTarget());
		// A destroyed target is replaced by the next nearest by the next choice (CMP_TARGETING_TIME).
		Object.Destroy(near);
		// The count covers one targeting interval at 30 frames per second, plus one more frame so
		// that the next choice has surely run.
		Frames((int)(GlobalDefines.CMP_TARGETING_TIME * 30f) + 1);
		Assert.Same(far, targeting.GetCurrentTarget());
		// At y = 10.5 Far is 10.5 from the turret, just past the range of 10, so no target
		// remains.
		far.transform.position = new Vector3(0f, 10.5f, 0f);
		Frames(2);
		Assert.Null(targeting.GetCurrentTarget());
		Assert.DoesNotContain(log, line => line.Contains("Exception"));
	}

	[Fact]
	public void SellingRefundsSpentCrystalTimesHealthTimesThreeQuarters()
	{
		List<string> log = InProcess.Fresh();
		EngineHost.BeginSceneBuild();
		new GameObject("PlayerManager").AddComponent<PlayerManager>();
		new GameObject("AudioManager").AddComponent<AudioManager>();
		StructureController[] structures = new StructureController[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Structure" + i);
			go.AddComponent<BoxCollider>();
			go.AddComponent<Health>().m_DamageFX = new Health.DamageFX[0];
			go.GetComponent<Health>().m_HealthMax = 100f;
			go.AddComponent<MaterialManager>();
			structures[i] = go.AddComponent<StructureController>();
			// The first price is paid on Build and the second on the first Upgrade, as the
			// balances show: 500 - 100 = 400, then 400 - 50 = 350.
			structures[i].m_UpgradeCrystalPrices = new[] { 100, 50, 80, 0 };
		}
		EngineHost.EndSceneBuild();
		PlayerManager.AddCrystal(500);

		// Sold while building: the whole placement price comes back.
		structures[0].Build();
		Assert.Equal(400f, PlayerManager.GetCrystal());
		structures[0].Sell();
		Assert.Equal(500f, PlayerManager.GetCrystal());

		// Built, upgraded once (100 + 50 spent), then sold at 80% health: 150 * 0.8 * 0.75 = 90.
		StructureController built = structures[1];
		built.Build();
		// Moving the state to Normal makes the structure count as built rather than building, so
		// the later sale takes the health-scaled path.
		built.SetState(StructureState.Normal);
		Assert.True(built.Upgrade());
		Assert.Equal(350f, PlayerManager.GetCrystal());
		built.GetComponent<Health>().SetCurrentHealth(80f);
		built.Sell();
		// The refund is 150 * 0.8 * 0.75 = 90, and 350 + 90 = 440.
		Assert.Equal(440f, PlayerManager.GetCrystal());
		Assert.DoesNotContain(log, line => line.Contains("Exception"));
	}

	/// <summary>
	/// Records each purchase or restore outcome as text in call order, so the test can compare the
	/// whole sequence at once.
	/// </summary>
	class PurchaseLog : IIAPPurchaseCallback
	{
		public List<string> Results = new List<string>();
		public void IAPPurchaseFinished(string productName, bool bSuccess) { Results.Add(productName + " " + bSuccess); }
		public void IAPRestoreFinished(bool bSuccess) { Results.Add("restore " + bSuccess); }
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothing()
	{
		InProcess.Fresh();
		UM_InAppPurchaseManager.InAppProducts.Clear();
		UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "SpaceGemsPack1", IsConsumable = true, ActualPrice = "0.99" });
		UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "Campaign1", ActualPrice = "2.99" });
		IAPManager.Init();
		UM_InAppPurchaseManager.Client.Connect();
		PurchaseLog results = new PurchaseLog();
		IAPManager.SetCallbackObject(results);
		PersistentData data = PersistentDataManager.GetData();

		IAPManager.PurchaseProduct("SpaceGemsPack1");
		IAPManager.PurchaseProduct("Campaign1");
		// Neither purchase is paid in this set-up, so both callbacks report False, in the order
		// the purchases were made.
		Assert.Equal(new[] { "SpaceGemsPack1 False", "Campaign1 False" }, results.Results);
		Assert.Equal(0, data.SpaceGemsGet());
		Assert.False(data.CampaignIsPurchased(1));
		Assert.False(IAPManager.IsProductPurchased("Campaign1"));

		// SetCallbackObject is called on the type, so the registration outlives this test unless
		// it is cleared here.
		IAPManager.SetCallbackObject(null);
	}
}
