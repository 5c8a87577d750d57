using UnityEngine;
using UnityEngine.UI;

// The parts of the selected object panel that GameUIManager fills in.
public class UISelectedObject : MonoBehaviour
{
	public Text m_ObjectName;

	// sell and upgrade
	public Button m_SellButton;
	public Text m_SellPrice;
	public Button m_UpgradeButton;
	public Text m_UpgradePrice;

	// upgrade bonuses
	public Text m_BonusRange;
	public Text m_BonusDamage;
	public Sprite m_BonusIconPower;
	public Sprite m_BonusIconFighter;
	public Sprite m_BonusIconCarrier;
	public Sprite m_BonusIconDrone;
	public Sprite m_BonusIconSpeed;
	public Sprite m_BonusIconDamage;

	public Button m_ShowStatsButton;
	public Button m_CallCarrierButton;

	// station abilities
	public Button m_EMPButton;
	public Image m_EMPTimer;
	public Button m_NovaButton;

	// shipyard
	public Button m_BuildFighterButton;
	public Text m_BuildFighterPrice;
	public Text m_UnitBehaviour;
	public Text m_NumFighters;
	public Image m_FightersTotal;
	public Image m_FightersActive;
}
