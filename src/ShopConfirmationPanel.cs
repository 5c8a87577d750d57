/*
 * Confirms a bucks purchase: SetBucks must run before the panel is shown, since it stores the
 * amount; OK tries to remove it and reports the result to ShopManager, and Cancel reports false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopConfirmationPanel : MonoBehaviour
{
	public Text m_ConfirmationText;
	
	private int m_BucksToSpend = 0;

	public void SetBucks( int bucks )
	{
		m_BucksToSpend = bucks;
		m_ConfirmationText.text = "Are you sure you want to spend <color=#FFDF54FF><b>" + bucks.ToString() + "</b></color> bucks?";
	}

	public void OKPressed()
	{
		gameObject.SetActive( false );
		PersistentData data = PersistentDataManager.GetData();
		ShopManager.SendBucksSpendFlowCompleteCB( data.SpaceBucksRemove( m_BucksToSpend ) );
	}

	public void CancelPressed()
	{
		gameObject.SetActive( false );
		ShopManager.SendBucksSpendFlowCompleteCB( false );
	}
}
