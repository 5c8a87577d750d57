/*
 * Modal panel offering the "Campaign1" purchase: it shows the store price when enabled, hides
 * itself and starts the IAP flow through ShopManager on Buy, and passes the result on through
 * SendCampaignFlowCompleteCB.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyCampaignPanel : MonoBehaviour
{
	public Text m_BuyCampaignButtonText;

	private void OnEnable(){
		if( m_BuyCampaignButtonText ) {
			m_BuyCampaignButtonText.text = "Buy " + IAPManager.GetProductPriceString( "Campaign1" );
		}
	}

	public void BuyBtnPressed()
	{
		gameObject.SetActive( false );
		ShopManager.StartIAPPurchaseFlow( "Campaign1", OnShopIAPPurchaseFlowFinished );
	}

	public void NoBtnPressed()
	{
		gameObject.SetActive( false );
	}

	private void OnShopIAPPurchaseFlowFinished( string productName, bool bSuccess )
	{
		gameObject.SetActive( false );
		ShopManager.SendCampaignFlowCompleteCB( bSuccess );
	}
}
