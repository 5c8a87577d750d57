/*
 * Tells the player how many more bucks they need, and on either button reports the spend flow as
 * failed, reopening the shop on Yes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOutOfBucksPanel : UnityEngine.MonoBehaviour {
    public Text m_RequiredBucksText;

	private void Awake() {

	}

	private void Start () {
    }
	
    private void Update() {

    }

    public void SetRequiredBucksAmount(int bucks) {
        if (m_RequiredBucksText) {
            // The count is wrapped in rich-text colour and bold tags.
            m_RequiredBucksText.text = "You need <color=#FFDF54FF><b>" + bucks.ToString() + "</b></color> more.";
        }
    }

    public void YesButtonClicked() {
        gameObject.SetActive(false);

        // Yes still reports failure, because no bucks were spent.
        ShopManager.SendBucksSpendFlowCompleteCB(false);
        ShopManager.ShopOpen();
    }

    public void NoButtonClicked() {
        gameObject.SetActive(false);

        ShopManager.SendBucksSpendFlowCompleteCB(false);
    }
}
