/*
 * Shows the scouting-drone timed reward and lets the player claim it. Awake registers the single
 * static instance and hides the canvas at once, and OnEnable rebuilds the view from
 * TimedRewardManager each time it is shown. Claiming looks up gem and buck amounts in
 * GlobalDefines tables indexed by the reward type, adds them to the saved data, restarts the timer
 * and redraws. The static SetActive does nothing until an instance has registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedRewardCanvas : MonoBehaviour
{
    public GameObject m_RewardPanel;
    public GameObject m_RewardButton;
    public Text m_ProgressText;
    public Text m_RewardText;

    protected static TimedRewardCanvas m_Instance = null;

    // Use this for initialization
    void Awake()
    {
        // The static SetActive relies on this reference. If several canvases exist, the last one
        // to run Awake wins.
        m_Instance = this;

        // Get rid of this when we start a level
        SetActive(false);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // when we are turned on
    void OnEnable()
    {
        SetControlsToData();
    }

    public void ClaimRewardButtonPressed()
    {
        if (TimedRewardManager.IsRewardReadyToClaim())
        {
            TimedRewardType type = TimedRewardManager.GetTimedRewardType();
            // The reward type's integer value indexes both tables, so each table needs an entry
            // for every TimedRewardType.
            int gems = GlobalDefines.TIMED_REWARD_GEMS[(int)type];
            int bucks = GlobalDefines.TIMED_REWARD_BUCKS[(int)type];

            var data = PersistentDataManager.GetData();

            if (gems > 0)
            {
                data.SpaceGemsAdd(gems);
            }

            if (bucks > 0)
            {
                data.SpaceBucksAdd(bucks);
            }

            Debug.Log("Added Scout Drone Reward of " + gems + " gems and " + bucks + " bucks");

            // Then start timer again
            TimedRewardManager.ClaimTimedReward();
            // The view is redrawn only after the claim and restart, so it reads the new remaining
            // time and switches to the countdown.
            TimedRewardManager.ActivateScoutingDroneReward();
            SetControlsToData();

            NavigationCanvas.Refresh();
        }
    }

    public void BackButtonPressed()
    {
        SetActive(false);
        LevelSelectCanvas.Refresh();
    }

    public static void SetActive(bool bActive)
    {
        // A Unity object converts to false when it is null or destroyed, so calls before Awake, or
        // after the canvas is destroyed, are ignored.
        if (m_Instance)
        {
            m_Instance.gameObject.SetActive(bActive);
        }
    }

    // Helper Function
    protected void SetControlsToData()
    {
        // See if reward already exists
        float hoursRemaining = TimedRewardManager.GetHoursRemaining();

        // A positive number of hours means the countdown is still running, and zero or less means
        // the reward is ready.
        if (hoursRemaining > 0.0f) // Count down
        {
            if (m_ProgressText && m_RewardPanel)
            {
                // "#.0" keeps one decimal and drops a leading zero: 2.46 shows as "2.5", and 0.04
                // shows as ".0".
                m_ProgressText.text = "Scouting drone is on a mission.\r\n It will return in <color=#FFDF54FF><b>" + hoursRemaining.ToString("#.0") + "</b></color> hours.";

                m_RewardPanel.SetActive(false);
            }
        }
        else
        {
            TimedRewardType type = TimedRewardManager.GetTimedRewardType();
            int gems = GlobalDefines.TIMED_REWARD_GEMS[(int)type];
            int bucks = GlobalDefines.TIMED_REWARD_BUCKS[(int)type];

            // Repot on what rewards we got here
            string rewardText = "Rewards from last scouting mission:\n<color=#FFDF54FF><b>";

            if (gems > 0)
            {
                rewardText += gems.ToString() + "</b></color> Space Gems\n";
            }

            // For example, 5 gems and 100 bucks give "5</b></color> Space Gems\n and
            // <color=#FFDF54FF><b>100</b></color> Space Bucks!".
            if (gems > 0 && bucks > 0)
            {
                rewardText += " and <color=#FFDF54FF><b>";
            }

            if (bucks > 0)
            {
                rewardText += bucks.ToString() + "</b></color> Space Bucks";
            }

            rewardText += "!";

            // We are ready to accept a reward
            if (m_ProgressText && m_RewardPanel && m_RewardText && m_RewardButton)
            {
                m_ProgressText.text = "Scouting drone has returned and is ready for a new mission.";

                m_RewardPanel.SetActive(true);
                m_RewardText.text = rewardText;
            }
        }



    }
};
