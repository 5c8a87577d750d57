/*
 * Shows the daily quests, one UI panel per quest slot. Awake stores the instance in a static
 * field, and the static methods use it to open the panel from other screens. For example,
 * BattleReportCanvas calls IssueFirstQuest. Each time the panel is enabled, it resets the quest
 * progress monitor and refreshes the slots. The claim and cancel buttons pass a slot index, save,
 * and refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestCanvas : MonoBehaviour {

	public GameObject m_NoQuestsMessage;
	public GameObject[] m_QuestPanels = new GameObject[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	/// <summary>
	/// These arrays are filled in Awake from fixed child paths under each quest panel.
	/// </summary>
	protected GameObject[] m_QuestClaimButtons = new GameObject[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	protected GameObject[] m_QuestCancelButtons = new GameObject[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	protected Text[] m_QuestName = new Text[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	protected Text[] m_QuestDesc = new Text[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	protected Text[] m_QuestReward = new Text[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];
	protected Text[] m_QuestProgress = new Text[GlobalDefines.DAILY_QUEST_ACTIVE_NUM_MAX];

	/// <summary>
	/// Set in Awake, so the last instance to wake is used. Until then, SetActive does nothing.
	/// </summary>
	protected static DailyQuestCanvas m_Instance = null;

	void Awake () {
		m_Instance = this;
		// The other arrays are fixed at DAILY_QUEST_ACTIVE_NUM_MAX, so m_QuestPanels can hold at most
		// that many entries. Each entry must be non-null and have these child paths.
		for(int i=0; i<m_QuestPanels.Length; ++i)
		{
			m_QuestClaimButtons[i] = m_QuestPanels[i].transform.Find("ClaimBtn").gameObject;
			m_QuestCancelButtons[i] = m_QuestPanels[i].transform.Find("CancelBtn").gameObject;
			m_QuestName[i] = m_QuestPanels[i].transform.Find("titleBG/Name").gameObject.GetComponent<Text>();
			m_QuestDesc[i] = m_QuestPanels[i].transform.Find("panelBG/Description").gameObject.GetComponent<Text>();
			m_QuestReward[i] = m_QuestPanels[i].transform.Find("panelBG/RewardBlock/Reward").gameObject.GetComponent<Text>();
			m_QuestProgress[i] = m_QuestPanels[i].transform.Find("panelBG/ProgressBlock/Progress").gameObject.GetComponent<Text>();
		}

		// Refreshes the slots when the AnimationEventHandler reports that an animation has
		// finished.
		AnimationEventHandler handler = GetComponent<AnimationEventHandler>();
		if(handler)
		{
			handler.RegisterForFinishedEvent(AnimFinished);
		}

		SetActive(false);
	}

	void Start () {

	}

	void OnEnable()
	{
		DailyQuestManager.ResetQuestProgressMonitor();
		SetControlsToData();
	}

	// Update is called once per frame
	void Update () {

	}

	public void BackButtonPressed()
	{
		SetActive(false);
	}

	/// <summary>
	/// Bucks are added and saved only for a complete quest whose CollectReward returns more than
	/// zero. Otherwise nothing changes.
	/// </summary>
	public void ClaimButtonPressed(int index)
	{
		DailyQuest quest = DailyQuestManager.GetQuest(index);
		if(quest != null)
		{
			if(quest.IsComplete())
			{
				int reward = quest.CollectReward();
				if(reward > 0)
				{
					PersistentData data = PersistentDataManager.GetData();
					data.SpaceBucksAdd(reward);
					PersistentDataManager.Save();
					SetControlsToData();
					NavigationCanvas.Refresh();
				}
			}
		}
	}

	public void CancelButtonPressed(int index)
	{
		if(DailyQuestManager.CancelQuest(index))
		{
			PersistentDataManager.Save();
			// Hides the slot at once. SetControlsToData then works out the visibility of every
			// slot again from the new quest count.
			m_QuestPanels[index].SetActive(false);
			SetControlsToData();
		}
	}

	public void AnimFinished()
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

	public static void CheckForNewQuests()
	{
		if(DailyQuestManager.CheckForNewQuests())
		{
			SetActive(true);
		}
		// Saves whether or not a new quest appeared.
		PersistentDataManager.Save();
	}

	public static void IssueFirstQuest()
	{
		if(DailyQuestManager.IssueFirstQuest())
		{
			SetActive(true);
		}
		PersistentDataManager.Save();
	}

	public static void CheckForCompletedOrUpdatedQuests()
	{
		// Opens the panel without saving, unlike the two methods above.
		if(DailyQuestManager.GetNumCompleteQuests() > 0 || DailyQuestManager.HaveQuestsProgressed())
		{
			SetActive(true);
		}
	}

	protected void SetControlsToData()
	{
		// Slot i is shown when this count is greater than i, so a count of 2 shows slots 0 and 1.
		int nActiveQuests = DailyQuestManager.GetNumActiveQuests() + DailyQuestManager.GetNumCompleteQuests();
		bool canCancel = DailyQuestManager.IsCancelAvailable();

		for(int i=0; i<m_QuestPanels.Length; ++i)
		{
			if(m_QuestPanels[i] != null)
			{
				bool isActive = nActiveQuests > i;
				m_QuestPanels[i].SetActive(isActive);

				if(isActive)
				{
					DailyQuest quest = DailyQuestManager.GetQuest(i);
	
					if(quest != null)
					{
						m_QuestName[i].text = TextDataManager.GetDailyQuestNameText(quest.GetQuestType());
						m_QuestReward[i].text = "<color=#FFDF54FF><b>" + GlobalDefines.DAILY_QUEST_REWARD[(int)quest.GetQuestType()].ToString() + "</b></color> Bucks";
						m_QuestDesc[i].text = TextDataManager.GetDailyQuestDescriptionText(quest.GetQuestType());

						if(quest.IsComplete())
						{
							m_QuestProgress[i].text = "Complete";
						}
						else
						{
							m_QuestProgress[i].text = "<color=#FFDF54FF><b>" + quest.GetProgress() + "</b></color> / <color=#FFDF54FF><b>" + quest.GetProgressTarget() + "</b></color>";
						}

						m_QuestClaimButtons[i].SetActive(quest.IsComplete());
						// The cancel button shows only while cancelling is allowed and the quest
						// is active. A complete quest shows the claim button instead.
						m_QuestCancelButtons[i].SetActive(canCancel && quest.IsActive());
					}
				}
			}
		}

		if(m_NoQuestsMessage)
		{
			m_NoQuestsMessage.SetActive(nActiveQuests == 0);
		}
	}
}
