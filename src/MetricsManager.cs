/*
 * Sends game and shop events to Unity Analytics. Each method builds an event name and a parameter
 * dictionary and sends it with Analytics.CustomEvent; IAPTransactionEvent instead forwards to
 * Analytics.Transaction. Index values are sent as prefixed strings such as "pack0", "campaign1" or
 * "level3", enums by ToString, and reward amounts and quest counts as plain ints. The methods keep
 * no state and can be called in any order.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class MetricsManager {

	/// <summary>
	/// Receipt and signature default to null for callers without them; IAPManager passes the Google
	/// purchase JSON and signature.
	/// </summary>
	public static void IAPTransactionEvent( string productId, decimal price, string currency, string receipt=null, string signature=null )
	{
		Analytics.Transaction( productId, price, currency, receipt, signature );
	}

	//
	// UI events
	//
	public static void ShopBuyGemsClickedEvent( int packIndex ) {
		string eventName = "ShopBuyGemsClicked";
		var eventParams = new Dictionary<string, object>()
		{
			{ "packIndex", "pack" + packIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	/// <summary>
	/// Uses the same "pack" + index form as the click event, with the index from
	/// IAPProductDefinitions.SpaceGemGetPackIndexFromProduct.
	/// </summary>
	public static void IAPGemPurchaseCompleteEvent( int packIndex ) {
		string eventName = "IAPGemPurchaseComplete";
		var eventParams = new Dictionary<string, object>()
		{
			{ "packIndex", "pack" + packIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	/// <summary>
	/// packIndex indexes ShopMainPanel's sell sizes, so "pack0" means 1 gem sold and "pack2" means
	/// 100.
	/// </summary>
	public static void ShopSellGemsClickedEvent( int packIndex ) {
		string eventName = "ShopSellGemsClicked";
		var eventParams = new Dictionary<string, object>()
		{
			{ "packIndex", "pack" + packIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	/// <summary>
	/// Shop and level-select clicks use separate event names so the two entry points can be told
	/// apart.
	/// </summary>
	public static void ShopBuyCampaignClickedEvent( int campaignIndex ) {
		string eventName = "ShopBuyCampaignClicked";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaignIndex", "campaign" + campaignIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	public static void LevelSelectBuyCampaignClickedEvent( int campaignIndex ) {
		string eventName = "LevelSelectBuyCampaignClicked";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaignIndex", "campaign" + campaignIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	/// <summary>
	/// IAPManager sends this only when the campaign is not yet marked purchased, so a restore does
	/// not log it again.
	/// </summary>
	public static void IAPBuyCampaignCompleteEvent( int campaignIndex ) {
		string eventName = "IAPBuyCampaignComplete";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaignIndex", "campaign" + campaignIndex.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
	/// <summary>
	/// Records a level bought with bucks; campaign and level are sent as prefixed strings.
	/// </summary>
	public static void LevelSelectLevelBucksPurchase( int campaign, int level ){
		string eventName = "LevelPurchasedBucks";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaign", "campaign" + campaign.ToString() },
			{ "level", "level" + level.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	//
	// Level Gameplay
	//
	public static void LevelStartEvent( int campaign, int level, Difficulty difficulty, GameMode gameMode ) {
		string eventName = "LevelStart";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaign", "campaign" + campaign.ToString() },
			{ "level", "level" + level.ToString() },
			{ "difficulty", difficulty.ToString() },
			{ "gameMode", gameMode.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	/// <summary>
	/// LevelEnd is always sent, followed by at most one of LevelVictory or LevelFailed; any other
	/// finish state gets only LevelEnd.
	/// </summary>
	public static void LevelEndEvent( int campaign, int level, Difficulty difficulty, GameMode gameMode, LevelManager.LevelState finishState ){
		string eventName = "LevelEnd";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaign", "campaign" + campaign.ToString() },
			{ "level", "level" + level.ToString() },
			{ "difficulty", difficulty.ToString() },
			{ "gameMode", gameMode.ToString() },
			{ "finishState", finishState.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
		if (finishState == LevelManager.LevelState.Victory) {
			eventName = "LevelVictory";
			eventParams = new Dictionary<string, object>()  
			{
				{ "campaign", "campaign" + campaign.ToString() },
				{ "level", "level" + level.ToString() },
				{ "difficulty", difficulty.ToString() },
				{ "gameMode", gameMode.ToString() },
            };
            Analytics.CustomEvent(eventName, eventParams);
		} 
		else if( finishState == LevelManager.LevelState.Failure || finishState == LevelManager.LevelState.Abandoned ) {
			eventName = "LevelFailed";
			eventParams = new Dictionary<string, object>()  
			{
				{ "campaign", "campaign" + campaign.ToString() },
				{ "level", "level" + level.ToString() },
				{ "difficulty", difficulty.ToString() },
				{ "gameMode", gameMode.ToString() },
            };
            Analytics.CustomEvent(eventName, eventParams);
		}
	}

	/// <summary>
	/// The bucks and gem amounts are sent as numbers, not prefixed strings, alongside the usual
	/// level identifiers.
	/// </summary>
	public static void AddRewardsEvent( int campaign, int level, Difficulty difficulty, GameMode gameMode, int campaignBucks, int minedBucks, int collectedBucks, int enemyKillBucks, int modeBonusBucks, int collectedGems ){
		string eventName = "AddRewards";
		var eventParams = new Dictionary<string, object>()
		{
			{ "campaign", "campaign" + campaign.ToString() },
			{ "level", "level" + level.ToString() },
			{ "difficulty", difficulty.ToString() },
			{ "gameMode", gameMode.ToString() },
			{ "campaignBucks", campaignBucks },
			{ "minedBucks", minedBucks },
			{ "collectedBucks", collectedBucks },
			{ "enemyKillBucks", enemyKillBucks },
			{ "modeBonusBucks", modeBonusBucks },
			{ "collectedGems", collectedGems },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	/// <summary>
	/// Uses the structure name unless it is StructureType.Unknown, in which case the ability name
	/// is sent instead.
	/// </summary>
	public static void WeaponPurchaseEvent( StructureType struc, StationAbilityType ability ){
		string name;
		if (struc != StructureType.Unknown) {
			name = struc.ToString();
		} else {
			name = ability.ToString();
		}

		string eventName = "WeaponBuy";
		var eventParams = new Dictionary<string, object>()
		{
			{ "weaponName", name },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	/// <summary>
	/// upgradeLevel is sent as a string, e.g. 2 becomes "level2".
	/// </summary>
	public static void WeaponPersistentUpgradeEvent( PersistentUpgradeType upgradeType, int upgradeLevel ){
		string eventName = "WeaponUpgrade";
		var eventParams = new Dictionary<string, object>()
		{
			{ "upgradeType", upgradeType.ToString() },
			{ "upgradeLevel", "level" + upgradeLevel.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	//
	// Daily Quests
	//
	public static void DailyQuestFirstIssued(){
		string eventName = "DailyQuestFirstIssued";
		Analytics.CustomEvent( eventName );
	}

	/// <summary>
	/// numQuests is sent as a plain int.
	/// </summary>
	public static void DailyQuestsIssued( int numQuests ){
		string eventName = "DailyQuestsIssued";
		var eventParams = new Dictionary<string, object>()
		{
			{ "numQuests", numQuests },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	/// <summary>
	/// The quest type is sent by its enum name, as in DailyQuestCompleted.
	/// </summary>
	public static void DailyQuestCanceled( DailyQuestType type ){
		string eventName = "DailyQuestCanceled";
		var eventParams = new Dictionary<string, object>()
		{
			{ "type", type.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	public static void DailyQuestCompleted( DailyQuestType type ){
		string eventName = "DailyQuestCompleted";
		var eventParams = new Dictionary<string, object>()
		{
			{ "type", type.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	//
	// Buffs
	//

	public static void PremiumBuffEnergyChargeUsed(){
		string eventName = "PremiumBuffEnergyChargeUsed";
		Analytics.CustomEvent( eventName );
	}

	public static void PremiumBuffInvincibilityUsed(){
		string eventName = "PremiumBuffInvincibilityUsed";
		Analytics.CustomEvent( eventName );
	}

	public static void RewardAdButtonClicked(){
		string eventName = "AdvertRewardClicked";
		Analytics.CustomEvent( eventName );
	}

	//
	// Gameplay Events
	//

	public static void GameplayStructurePlaced( StructureType type ){
		string eventName = "GameplayStructurePlaced";
		var eventParams = new Dictionary<string, object>()
		{
			{ "type", type.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	public static void GameplayStructureSold( StructureType type ){
		string eventName = "GameplayStructureSold";
		var eventParams = new Dictionary<string, object>()
		{
			{ "type", type.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}

	public static void GameplayStationAbilityUsed( StationAbilityType type ){
		string eventName = "GameplayStationAbilityUsed";
		var eventParams = new Dictionary<string, object>()
		{
			{ "type", type.ToString() },
		};
		Analytics.CustomEvent( eventName, eventParams );
	}
}
