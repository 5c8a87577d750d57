/*
 * Main shop screen: it starts gem pack and campaign purchases through ShopManager's IAP flows and
 * sells gems for bucks locally. OnEnable and every finished flow call UpdateControlsToData, which
 * rebuilds labels from PersistentData and IAPManager prices and then refreshes NavigationCanvas.
 * Inspector arrays may be shorter than the pack count or have empty slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMainPanel : MonoBehaviour
{
	public Text[] m_GemPackSizes;
	public Text[] m_GemPackPrices;
	public Text[] m_GemPackBonuses;
	public Text m_CampaignPrice;
	public GameObject m_BuyCampaignPanel;
	public GameObject[] m_ServerBonusPanels;
	public GameObject m_RestorePurchaseButton;

	/// <summary>
	/// Gems removed per sell button; e.g. index 2 removes 100 gems and adds 100 *
	/// IAP_GEM_BUCKS_VALUE bucks.
	/// </summary>
	protected int[] GEM_SELL_PACK_SIZE = { 1, 10, 100 };

	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
		if (m_RestorePurchaseButton) {
			Destroy( m_RestorePurchaseButton );
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		UpdateControlsToData();
	}

	public void ClickedBackBtn()
	{
		PersistentDataManager.Save();
		ShopManager.ShopClose();
	}

	public void ClickedRestorePurchases()
	{
		ShopManager.StartIAPRestoreFlow( OnShopIAPRestoreFlowFinished );
	}

	public void ClickedBuyGems( int packIndex )
	{
		if( packIndex >= 0 && packIndex < IAPProductDefinitions.SpaceGemGetNumPacks() ) {
			MetricsManager.ShopBuyGemsClickedEvent( packIndex );
			// Buttons are zero-based, product ids one-based: index 0 buys "SpaceGemsPack1".
			ShopManager.StartIAPPurchaseFlow( "SpaceGemsPack" + ( packIndex + 1 ).ToString(), OnShopIAPPurchaseFlowFinished );
		} else {
			Debug.Log("Gem Buy Pack Index out of range!");
		}
	}

	public void ClickedSellGems( int packIndex )
	{
		if( packIndex >= 0 && packIndex < GEM_SELL_PACK_SIZE.Length ) {
			PersistentData data = PersistentDataManager.GetData();
			// Bucks are added and data saved only if the gems could be removed.
			if( data.SpaceGemsRemove( GEM_SELL_PACK_SIZE[packIndex] ) )
			{
				MetricsManager.ShopSellGemsClickedEvent( packIndex );
				data.SpaceBucksAdd( GEM_SELL_PACK_SIZE[packIndex] * GlobalDefines.IAP_GEM_BUCKS_VALUE );
				PersistentDataManager.Save();
				UpdateControlsToData();
			}
		} else {
			Debug.Log("Gem Sell Pack Index out of range!");
		}
	}

	public void ClickedBuyCampaignButton()
	{
		MetricsManager.ShopBuyCampaignClickedEvent( 1 );
		ShopManager.StartBuyCampaignFlow( OnShopCampaignPurchaseFlowFinished );
	}

	private void OnShopIAPPurchaseFlowFinished( string productName, bool bSuccess )
	{
		UpdateControlsToData();
	}

	private void OnShopIAPRestoreFlowFinished( bool bSuccess )
	{
		UpdateControlsToData();
	}

	private void OnShopCampaignPurchaseFlowFinished( bool bSuccess )
	{
		UpdateControlsToData();
	}

	protected void UpdateControlsToData()
	{
		PersistentData data = PersistentDataManager.GetData();
		if (m_BuyCampaignPanel)
		{
			// The buy-campaign panel stays visible only while campaign 1 is unpurchased.
			m_BuyCampaignPanel.transform.gameObject.SetActive( !data.CampaignIsPurchased( 1 ) );
		}
		for( int i = 0;  i < IAPProductDefinitions.SpaceGemGetNumPacks(); ++i ) {
			// Bounds and null checks let label arrays be shorter than the pack count.
			if (i < m_GemPackSizes.Length && m_GemPackSizes[i] != null)
			{
				m_GemPackSizes[i].text = "<color=#FFDF54FF><b>" + IAPProductDefinitions.SpaceGemGetPackSize( "SpaceGemsPack" + ( i + 1 ) ).ToString() + "</b></color> Gems";
			}
			if (i < m_GemPackPrices.Length && m_GemPackPrices[i] != null)
			{
				m_GemPackPrices[i].text = IAPManager.GetProductPriceString( "SpaceGemsPack" + ( i + 1 ).ToString() );
			}
		}

		if( m_CampaignPrice ) {
			m_CampaignPrice.text = IAPManager.GetProductPriceString( "Campaign1" );
		}

		for( int i = 0; i < m_ServerBonusPanels.Length; ++i )
		{
			// Bonus packs are numbered from 1; a panel is hidden when its bonus is 0 and its label
			// text is then left unchanged.
			int percent = IAPProductDefinitions.SpaceGemGetCurrentBonusPercent( i + 1 );
			if (m_ServerBonusPanels[i] != null && i < m_GemPackBonuses.Length && m_GemPackBonuses[i] != null)
			{
				m_ServerBonusPanels[i].SetActive( percent>0 );
				if( percent > 0 )
				{
					m_GemPackBonuses[i].text = "<b>+" + percent.ToString() + "%</b>\nBonus!";
				}
			}
		}

		NavigationCanvas.Refresh();
	}
}
