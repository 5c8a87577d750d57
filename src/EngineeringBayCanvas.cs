using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The research screen: unlocked structures and station abilities are bought with bucks, and the
/// persistent upgrades of owned items are raised one level at a time. Single instance, reached
/// through m_Instance like the other canvases; starts hidden.
/// </summary>
public class EngineeringBayCanvas : MonoBehaviour
{
	/// <summary>
	/// One button per bay item, in bay order (see m_ItemStructure).
	/// </summary>
	public Button[] m_ItemButtons;
	public Text m_ItemNameText;
	public Image m_ItemIcon;
	public Text m_PriceText;
	public Button m_BuyButton;
	/// <summary>
	/// One row per upgrade of the selected item, each with the children "Name" and "Level" (Text)
	/// and "UpgradeBtn" (Button with a Text showing the price).
	/// </summary>
	public GameObject[] m_UpgradeRows;

	protected int m_SelectedItem = 0;
	protected int m_PendingUpgrade = -1;

	/// <summary>
	/// The bay's items: every structure, then every station ability, that has a bucks price or
	/// persistent upgrades in GlobalDefines. Entry i is a structure when m_ItemStructure[i] is not
	/// Unknown, else the ability m_ItemAbility[i]. The order gives the FEWeapons model index.
	/// </summary>
	protected static List<StructureType> m_ItemStructure = new List<StructureType>();
	protected static List<StationAbilityType> m_ItemAbility = new List<StationAbilityType>();

	protected static EngineeringBayCanvas m_Instance = null;

	static EngineeringBayCanvas()
	{
		for(int i = 1; i < GlobalDefines.STRUCTURE_PURCHASE_BUCKS_COST.Length; ++i)
		{
			if(GlobalDefines.STRUCTURE_PURCHASE_BUCKS_COST[i] > 0 || GlobalDefines.STRUCTURE_PERSISTENT_UPGRADES[i] != null)
			{
				m_ItemStructure.Add((StructureType)i);
				m_ItemAbility.Add(StationAbilityType.Unknown);
			}
		}
		for(int i = 1; i < GlobalDefines.STATION_ABILITY_PURCHASE_BUCKS_COST.Length; ++i)
		{
			if(GlobalDefines.STATION_ABILITY_PURCHASE_BUCKS_COST[i] > 0 || GlobalDefines.STATION_ABILITY_PERSISTENT_UPGRADES[i] != null)
			{
				m_ItemStructure.Add(StructureType.Unknown);
				m_ItemAbility.Add((StationAbilityType)i);
			}
		}
	}

	void Awake()
	{
		m_Instance = this;

		for(int i = 0; i < m_ItemButtons.Length; ++i)
		{
			int item = i;
			m_ItemButtons[i].onClick.AddListener(() => SelectItem(item));
		}
		m_BuyButton.onClick.AddListener(BuyButtonPressed);
		for(int i = 0; i < m_UpgradeRows.Length; ++i)
		{
			int row = i;
			m_UpgradeRows[i].transform.Find("UpgradeBtn").GetComponent<Button>().onClick.AddListener(() => UpgradeButtonPressed(row));
		}

		SetActive(false);
	}

	void OnEnable()
	{
		SetControlsToData();
	}

	public static void SetActive(bool bActive)
	{
		if(m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}

	/// <summary>
	/// Returns -1 for a structure that is not in the bay.
	/// </summary>
	public static int GetEngineeringBayWeaponIndexFromStructureType(StructureType type)
	{
		return type == StructureType.Unknown ? -1 : m_ItemStructure.IndexOf(type);
	}

	public void SelectItem(int item)
	{
		m_SelectedItem = item;
		SetControlsToData();
	}

	public void BuyButtonPressed()
	{
		if(IsUnlocked(m_SelectedItem) && !IsOwned(m_SelectedItem))
		{
			ShopManager.StartBucksSpendFlow(GetPrice(m_SelectedItem), OnBuyFlowFinished);
		}
	}

	public void UpgradeButtonPressed(int row)
	{
		PersistentUpgradeType[] upgrades = GetUpgrades(m_SelectedItem);
		if(IsOwned(m_SelectedItem) && upgrades != null && row < upgrades.Length)
		{
			int upgrade = (int)upgrades[row];
			int level = PersistentDataManager.GetData().PersistentUpgradeGetLevel(upgrade);
			if(level < GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[upgrade])
			{
				m_PendingUpgrade = upgrade;
				ShopManager.StartBucksSpendFlow(GetUpgradePrice(upgrade, level), OnUpgradeFlowFinished);
			}
		}
	}

	/// <summary>
	/// The confirmation panel has already taken the bucks when bSuccess is true.
	/// </summary>
	private void OnBuyFlowFinished(bool bSuccess)
	{
		if(bSuccess)
		{
			PersistentData data = PersistentDataManager.GetData();
			StructureType structure = m_ItemStructure[m_SelectedItem];
			StationAbilityType ability = m_ItemAbility[m_SelectedItem];
			if(structure != StructureType.Unknown)
			{
				data.StructureSetPurchased(structure);
			}
			else
			{
				data.StationAbilitySetPurchased(ability);
			}
			PersistentDataManager.Save();

			MetricsManager.WeaponPurchaseEvent(structure, ability);
		}
		SetControlsToData();
	}

	private void OnUpgradeFlowFinished(bool bSuccess)
	{
		if(bSuccess)
		{
			PersistentData data = PersistentDataManager.GetData();
			data.PersistentUpgradeIncreaseLevel(m_PendingUpgrade);
			PersistentDataManager.Save();

			MetricsManager.WeaponPersistentUpgradeEvent((PersistentUpgradeType)m_PendingUpgrade, data.PersistentUpgradeGetLevel(m_PendingUpgrade));
		}
		m_PendingUpgrade = -1;
		SetControlsToData();
	}

	/// <summary>
	/// The base price grows with the level bought: base × (level + 1) ^ exponent. With base 50
	/// and exponent 1.2, level 1 costs 50, level 2 costs 114 and level 10 costs 792.
	/// </summary>
	protected static int GetUpgradePrice(int upgrade, int currentLevel)
	{
		return (int)(GlobalDefines.PERSISTENT_UPGRADE_PRICES[upgrade] * Mathf.Pow(currentLevel + 1, GlobalDefines.PERSISTENT_UPGRADE_PRICE_INCREASE_EXPONENT));
	}

	protected static int GetPrice(int item)
	{
		return m_ItemStructure[item] != StructureType.Unknown ? GlobalDefines.STRUCTURE_PURCHASE_BUCKS_COST[(int)m_ItemStructure[item]] : GlobalDefines.STATION_ABILITY_PURCHASE_BUCKS_COST[(int)m_ItemAbility[item]];
	}

	protected static PersistentUpgradeType[] GetUpgrades(int item)
	{
		return m_ItemStructure[item] != StructureType.Unknown ? GlobalDefines.STRUCTURE_PERSISTENT_UPGRADES[(int)m_ItemStructure[item]] : GlobalDefines.STATION_ABILITY_PERSISTENT_UPGRADES[(int)m_ItemAbility[item]];
	}

	protected static bool IsUnlocked(int item)
	{
		PersistentData data = PersistentDataManager.GetData();
		return m_ItemStructure[item] != StructureType.Unknown ? data.StructureIsUnlocked(m_ItemStructure[item]) : data.StationAbilityIsUnlocked(m_ItemAbility[item]);
	}

	/// <summary>
	/// Items without a price (the space station) are owned from the start.
	/// </summary>
	protected static bool IsOwned(int item)
	{
		PersistentData data = PersistentDataManager.GetData();
		return GetPrice(item) <= 0 || (m_ItemStructure[item] != StructureType.Unknown ? data.StructureIsPurchased(m_ItemStructure[item]) : data.StationAbilityIsPurchased(m_ItemAbility[item]));
	}

	protected static string GetName(int item)
	{
		return m_ItemStructure[item] != StructureType.Unknown ? TextDataManager.GetStructureNameText(m_ItemStructure[item]) : TextDataManager.GetStationAbilityNameText(m_ItemAbility[item]);
	}

	protected void SetControlsToData()
	{
		// Locked items cannot be picked; their buttons read "Locked", and purchasable ones "New".
		for(int i = 0; i < m_ItemButtons.Length && i < m_ItemStructure.Count; ++i)
		{
			bool bUnlocked = IsUnlocked(i);
			m_ItemButtons[i].interactable = bUnlocked;
			Text label = m_ItemButtons[i].GetComponentInChildren<Text>();
			if(label)
			{
				label.text = !bUnlocked ? "Locked" : GetName(i) + (IsOwned(i) ? "" : "\nNew");
			}
		}

		int item = m_SelectedItem;
		bool bOwned = IsOwned(item);
		m_ItemNameText.text = GetName(item);
		if(m_ItemIcon)
		{
			m_ItemIcon.sprite = FrontendManager.GetIcon(m_ItemStructure[item] != StructureType.Unknown ? m_ItemStructure[item].ToString() : m_ItemAbility[item].ToString());
		}
		m_PriceText.text = bOwned ? "Owned" : (IsUnlocked(item) ? GetPrice(item).ToString() : "Locked");
		m_BuyButton.gameObject.SetActive(!bOwned);
		m_BuyButton.interactable = IsUnlocked(item);

		// Rows beyond the item's upgrade list are hidden. Upgrades need the item owned.
		PersistentUpgradeType[] upgrades = GetUpgrades(item);
		PersistentData data = PersistentDataManager.GetData();
		for(int i = 0; i < m_UpgradeRows.Length; ++i)
		{
			bool bActive = upgrades != null && i < upgrades.Length;
			m_UpgradeRows[i].SetActive(bActive);
			if(bActive)
			{
				int upgrade = (int)upgrades[i];
				int level = data.PersistentUpgradeGetLevel(upgrade);
				int levelMax = GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[upgrade];
				Transform row = m_UpgradeRows[i].transform;
				row.Find("Name").GetComponent<Text>().text = TextDataManager.GetPersistentUpgradeNameText(upgrades[i]);
				row.Find("Level").GetComponent<Text>().text = level + " / " + levelMax;
				Button button = row.Find("UpgradeBtn").GetComponent<Button>();
				button.interactable = bOwned && level < levelMax;
				button.GetComponentInChildren<Text>().text = level < levelMax ? GetUpgradePrice(upgrade, level).ToString() : "Max";
			}
		}

		NavigationCanvas.Refresh();
	}
}
