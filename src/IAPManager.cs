/*
 * Wraps the UM_InAppPurchaseManager client so the game can connect to the store, start purchases
 * and restores, and turn finished transactions into rewards. Init connects once and, on success,
 * grants again every non-consumable the store reports as owned. PurchaseProduct and
 * RestorePurchases each subscribe a handler just before calling the client, and that handler
 * unsubscribes itself when the result arrives. Every success path ends in ProductPurchased, which
 * adds gems or marks the campaign bought in persistent data and saves. The single registered
 * callback object is told each outcome, including an immediate failure when the store is not
 * connected.
 */
using UnityEngine;

/// <summary>
/// Receives the outcome of purchases and restores started through IAPManager; productName is the id
/// passed to PurchaseProduct or the one the store returned.
/// </summary>
public interface IIAPPurchaseCallback
{
	void IAPPurchaseFinished( string productName, bool bSuccess );
	void IAPRestoreFinished( bool bSuccess );
}

public static class IAPManager
{
	/// <summary>
	/// Repeat calls do nothing: m_bInitDone is set once Connect has been requested, not once it
	/// succeeds, so a later Init does nothing even if the connection failed.
	/// </summary>
	public static void Init()
	{
		if (!m_bInitDone)
		{
			Debug.Log("Starting IAP Manager");

            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
			UM_InAppPurchaseManager.Client.Connect();

			m_bInitDone = true;
		}
	}

	public static bool IsStoreReady()
	{
		return UM_InAppPurchaseManager.Client.IsConnected;
	}

	/// <summary>
	/// Only one callback object is held; setting a new one replaces the old, and null stops all
	/// notifications.
	/// </summary>
	public static void SetCallbackObject( IIAPPurchaseCallback obj )
	{
		m_CallbackObject = obj;
	}

	public static void PurchaseProduct( string productName )
	{
		// With this debug flag the store is never contacted: the reward is granted and success
		// reported at once.
		if( GlobalDefines.DEBUG_INSTANT_IAP_PURCHASE )
		{
			ProductPurchased( productName );
			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPPurchaseFinished( productName, true );
			}
		}
		else
		{
			if( IsStoreReady() )
			{	
				// The handler is added per purchase and removes itself in
				// OnPurchaseFlowFinishedAction, so each Purchase call produces one result
				// callback.
				UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
                UM_InAppPurchaseManager.Client.Purchase( productName );
			}
			else
			{
				// When the store is not connected, failure is reported synchronously, before
				// PurchaseProduct returns.
				if( m_CallbackObject != null )
				{
					m_CallbackObject.IAPPurchaseFinished( productName, false );
				}
			}
		}
	}

	public static void RestorePurchases()
	{
		if( IsStoreReady() )
		{
            UM_InAppPurchaseManager.Client.OnRestoreFinished += OnPurchasesRestoreFinishedAction;
            UM_InAppPurchaseManager.Client.RestorePurchases();
		}
		else
		{
			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPRestoreFinished( false );
			}
		}
	}

	/// <summary>
	/// Returns false while disconnected, so callers cannot tell "not owned" from "store
	/// unavailable".
	/// </summary>
	public static bool IsProductPurchased( string productName )
	{
		if( IsStoreReady() )
		{
			return UM_InAppPurchaseManager.Client.IsProductPurchased( productName );
		}
		
		return false;
	}

	/// <summary>
	/// Returns an empty string when disconnected or when the product id is unknown to the store.
	/// </summary>
	public static string GetProductPriceString( string productName )
	{
		if( IsStoreReady() )
		{
            UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productName);
			if( product != null )
			{
				return product.LocalizedPrice;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Unsubscribes first so this handler runs once per Connect call.
	/// </summary>
	private static void OnBillingConnectFinishedAction( UM_BillingConnectionResult result ) {
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

        if (result.isSuccess)
        {
            //Store connection is Successful. Next we loading product and customer purchasing details
            Debug.Log("Connected");

            foreach (UM_InAppProduct template in UM_InAppPurchaseManager.InAppProducts)
            {
                Debug.Log("id: " + template.id + " title: " + template.DisplayName + " description: " + template.Description + " price: " + template.ActualPrice);

                // Only non-consumables are granted again here; ProductPurchased adds gems every
                // time it runs, so granting a reported consumable would add its gems again on each
                // connection.
                if ( !template.IsConsumable && UM_InAppPurchaseManager.Client.IsProductPurchased (template.id))
				{
					ProductPurchased( template.id );
                }
            }
        }
        else
        {
            Debug.Log("Failed to connect");
        }
    }

	private static void OnPurchaseFlowFinishedAction( UM_PurchaseResult result )
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess)
        {
            //Our purchase flow is finished succesffuly, lest give our user what he was paied for:
            Debug.Log("Product " + result.product.id + " purchase Success");

			string receipt = null;
			string signature = null;
			receipt = result.Google_PurchaseInfo.OriginalJson;
			signature = result.Google_PurchaseInfo.Signature;
			// The store's price string is parsed to decimal for Analytics.Transaction, with the
			// Google receipt JSON and signature attached.
			MetricsManager.IAPTransactionEvent( result.product.id, decimal.Parse(result.product.ActualPrice), result.product.CurrencyCode, receipt, signature );

			// The reward is granted before the callback so a UI refresh inside the callback
			// already sees the new data.
			ProductPurchased( result.product.id );

			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPPurchaseFinished( result.product.id, true );
			}
        }
        else
        {
			Debug.Log("Product " + result.product.id + " purchase Failed");

			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPPurchaseFinished( result.product.id, false );
			}
        }
    }

	/// <summary>
	/// Every product the client reports as purchased goes through ProductPurchased; the campaign
	/// branch there ignores products already unlocked.
	/// </summary>
	private static void OnPurchasesRestoreFinishedAction( UM_BaseResult result )
	{
		UM_InAppPurchaseManager.Client.OnRestoreFinished -= OnPurchasesRestoreFinishedAction;

        if (result.IsSucceeded)
        {
            //you may check what products are sussesfuly restored
            foreach (UM_InAppProduct template in UM_InAppPurchaseManager.InAppProducts)
            {
				if (UM_InAppPurchaseManager.Client.IsProductPurchased(template.id)){
					ProductPurchased( template.id );
				}
            }
        }

        if (result.IsSucceeded)
        {
            Debug.Log("Product Restore Success");

			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPRestoreFinished( true );
			}
        }
        else
        {
            Debug.Log("Product Restore Failed");

			if( m_CallbackObject != null )
			{
				m_CallbackObject.IAPRestoreFinished( false );
			}
        }		
	}

	/// <summary>
	/// Picks the reward by product id: a positive gem pack size means a gem pack; otherwise only
	/// "Campaign1" is recognised. Each branch saves immediately.
	/// </summary>
	private static void ProductPurchased( string productName )
	{
		Debug.Log("PRODUCT PURCHASED OR RESTORED: " + productName);

		//gem packs
		int gems = IAPProductDefinitions.SpaceGemGetPackSize( productName );
		if( gems > 0 )
		{
			MetricsManager.IAPGemPurchaseCompleteEvent( IAPProductDefinitions.SpaceGemGetPackIndexFromProduct( productName ) );
			PersistentDataManager.GetData().SpaceGemsAdd( gems );
			PersistentDataManager.Save();
		}
		//campaign unlocks
		else if( productName == "Campaign1" ) {
			// This guard means a purchase followed by a restore records the metric and saves only
			// once.
			if( !PersistentDataManager.GetData().CampaignIsPurchased( 1 ) ){
				MetricsManager.IAPBuyCampaignCompleteEvent( 1 );
				PersistentDataManager.GetData().CampaignSetPurchased( 1 );
				PersistentDataManager.Save();
			}
		}
		else
		{
			Debug.Log("Unknown IAP Product Purchased: " + productName);
		}
	}

	private static bool m_bInitDone = false;
	private static IIAPPurchaseCallback m_CallbackObject = null;
}
