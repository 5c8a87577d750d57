using UnityEngine;
using UnityEngine.UI;

// The parts of a build bar button that GameUIManager fills in.
public class UIBuildButton : MonoBehaviour
{
	public Image m_Icon;
	public Animator m_IconAnimator;
	public Text m_ItemName;
	public Text m_Price;
}
