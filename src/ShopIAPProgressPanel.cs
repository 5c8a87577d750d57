/*
 * Panel that shows in-app purchase or restore progress text. Callers set the product name, success
 * flag and restore mode before the user presses OK. Pressing OK hides the panel and reports the
 * result to ShopManager through either the restore callback or the purchase callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopIAPProgressPanel : MonoBehaviour
{
	public UnityEngine.UI.Text m_ProgressMessageText;
	public UnityEngine.UI.Button m_OKButton;
	protected bool	m_bSuccess = false;
	protected string  m_ProductName = null;
	protected bool  m_bRestoreMode = false;
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetSuccess(bool bSuccess)
	{
		m_bSuccess = bSuccess;
	}
	
	public void SetProductName(string productName)
	{
		m_ProductName = productName;
	}
	
	public void SetRestoreMode(bool bRestore)
	{
		m_bRestoreMode = bRestore;
	}
	
	public void SetText(string text, bool okButtonActive)
	{
		// Set the main message
		if (m_ProgressMessageText)
		{
			m_ProgressMessageText.text = text;
		}
		
		// Set the OK button
		if (m_OKButton)
		{
			// Passing false hides the button, so OKButtonClicked cannot be reached from it until a
			// later call shows it again.
			m_OKButton.gameObject.SetActive(okButtonActive);
		}
	}
	
	public void OKButtonClicked()
	{
		// The panel is hidden before the callback runs, so ShopManager sees it already closed.
		gameObject.SetActive(false);
		if (m_bRestoreMode == true)
		{
			ShopManager.SendIAPRestoreFlowCompleteCB(m_bSuccess);
		}
		else
		{
			// m_ProductName stays null if SetProductName was never called.
			ShopManager.SendIAPFlowCompleteCB(m_ProductName, m_bSuccess);
		}
	}
}
