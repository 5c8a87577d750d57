using UnityEngine;
using UnityEngine.UI;

// The text of the dialog panel: shows one page of dialog at a time.
public class UIDialogDisplay : MonoBehaviour
{
	// the text to write into, this object's (or a child's) Text when not set
	public Text m_Text = null;

	void Awake()
	{
		if (m_Text == null)
		{
			m_Text = GetComponentInChildren<Text>();
		}
	}

	public void ShowPage(string text)
	{
		if (m_Text)
		{
			m_Text.text = text;
		}
	}
}
