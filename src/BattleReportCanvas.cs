/*
 * Shows the end-of-battle report. When the object is enabled it may request an ad, then reads the
 * pending reward record from persistent data. It works out the bucks total, applies any unlock,
 * adds the currencies, clears the record, saves and fills the report's text. The final totals are
 * kept in m_BucksRewardValue and m_GemsRewardValue, so RunRewardsSequence can count the reward
 * numbers down to zero while the navigation bar counts up to the saved balances. After a campaign
 * completion, CampaignCompleteSequence shows a bonus panel first, and its OK button starts the
 * same rewards sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

public class BattleReportCanvas : MonoBehaviour {
	public GameObject m_OKButton;
	public GameObject m_UnlockPanel;
	public Text m_UnlockText;
	public Image m_UnlockImage;
	public Text m_UnlockRewardText;
	/// <summary>
	/// Set in SetControlsToData and read by RunRewardsSequence. RunRewardsSequence subtracts them
	/// from the saved balances to find the starting value of the navigation bar.
	/// </summary>
	public int m_BucksRewardValue;
	public int m_GemsRewardValue;
	public GameObject m_MinedPercentPanel;
	public Text m_MinedPercentText;
	public Text m_BestMinedPercentText;
	public GameObject m_NewBestLabel;
	public Text m_SummaryCrystalMinedText;
	public Text m_SummaryEnemiesKilledText;
	public Text m_SummarTimeSurvivedText;
	public GameObject m_UnlockWeaponImage;
	public GameObject m_WeaponRender;
	public GameObject m_CampaignCompletePanel;
	public GameObject m_CampaignCompleteOKButton;
	public Text m_CampaignDifficultyCompleteText;
	public Text m_CampaignBonusText;
	public Text m_CampaignBonusTotalText;
	
	/// <summary>
	/// Set by SetControlsToData after a won Campaign level of index 1 or more. Read and cleared by
	/// ClickedBackBtn.
	/// </summary>
	protected bool m_ActivateMissionSystem;


	/// <summary>
	/// Hides the completion panel and deactivates the whole object, so the report stays hidden
	/// until other code activates it and OnEnable runs.
	/// </summary>
	void Awake () {
		if(m_CampaignCompletePanel)
			m_CampaignCompletePanel.SetActive(false);
		gameObject.SetActive (false);
	}

	void OnEnable()
	{
		PersistentData data = PersistentDataManager.GetData();
		int levelSet = data.SelectedLevelGet();
		GameMode mode = data.SelectedGameModeGet();
		// Ads show in every mode except Campaign levels below 3.
		if( (mode != GameMode.Campaign) || ((mode == GameMode.Campaign)&&(levelSet >= GlobalDefines.ADS_START_CAMPAIGN_LEVEL)) )
		{
			AdManager.ShowAd(OnAdManagerAdShown);
		}
		// Runs right after the ad request. It does not wait for OnAdManagerAdShown, which does
		// nothing.
		SetControlsToData();
	}

	// Update is called once per frame
	void Update () {

	}

	public void ClickedBackBtn()
	{
		FrontendManager.TransitionToScreen(FrontendManager.FEScreen.LevelSelect);

		// Only a successful Campaign level 1 or later sets this flag. Clearing it first means the
		// drone reward and the first quest are issued once per report.
		if(m_ActivateMissionSystem)
		{
			m_ActivateMissionSystem = false;
			TimedRewardManager.ActivateScoutingDroneReward();
			if(!PersistentDataManager.GetData().DailyQuestSystemIsActive())
			{
				DailyQuestCanvas.IssueFirstQuest();
			}
		}
	}

	/// <summary>
	/// SetControlsToData skips the rewards animation when the campaign is complete, so this button
	/// starts it once the completion panel is closed.
	/// </summary>
	public void ClickedCampaignCompleteOKBtn()
	{
		m_CampaignCompletePanel.SetActive(false);
		StartCoroutine(RunRewardsSequence());
	}

	/// <summary>
	/// Callback for AdManager.ShowAd. The result is ignored.
	/// </summary>
	private void OnAdManagerAdShown(bool bSuccess)
	{
	}


	/// <summary>
	/// If RewardsGet returns false, nothing on the report is changed and no currency is added.
	/// </summary>
	protected void SetControlsToData()
	{
		PersistentData data = PersistentDataManager.GetData();
		int campaignSet, levelSet;
		bool bSuccess;
		GameMode mode;
		Difficulty diff;
		int crystalsMined, minedPercent, enemiesKilled, totalSeconds, bucksReward, bucksBonusReward, gemsReward;
		if(data.RewardsGet(out campaignSet, out levelSet, out bSuccess, out mode, out diff, out crystalsMined, out minedPercent, out enemiesKilled, out totalSeconds, out bucksReward, out bucksBonusReward, out gemsReward))
		{
			int totalBucksReward = 0;
			int levelBucksReward = 0;
			CampaignData.Reward rewards = null;
			bool campaignComplete = false;
			// Level bucks and unlocks come only from a won Campaign level. In every other case
			// rewards stays null.
			if(bSuccess && (mode == GameMode.Campaign))
			{
				rewards = CampaignData.GetReward(campaignSet, levelSet);
				StartCoroutine(TriggerDelayedLevelAchievement(campaignSet, levelSet));

				// The level bucks, the move to the next level and the completion flag all depend
				// on this call returning true. When it returns false, rewards is still set, so the
				// unlocks below are still tried.
				if(data.CampaignLevelSetCurrentComplete())
				{
					// The selection stops advancing at CAMPAIGN_NUM_LEVELS, the same value that
					// marks the campaign as complete below.
					if(levelSet < GlobalDefines.CAMPAIGN_NUM_LEVELS)
					{
						data.SelectedLevelSet(levelSet + 1);
					}

					if(rewards != null)
					{
						levelBucksReward = rewards.m_Bucks;
						totalBucksReward = totalBucksReward + rewards.m_Bucks; // winning level rewards
					}

					if(levelSet == GlobalDefines.CAMPAIGN_NUM_LEVELS)
					{
						Debug.Log ("Campaign complete!");
						campaignComplete = true;
					}
				}
			}

			// give the reward
			string newItem = string.Empty;
			// The three unlock checks run in order, and each successful one overwrites the panel
			// size, texts, icon and newItem. If several succeed, the endless map unlock wins over
			// the station ability, and the station ability wins over the structure. An unlock
			// shows only when its Set…Unlocked call returns true.
			if(rewards != null)
			{
				if(rewards.m_StructureUnlock != StructureType.Unknown)
				{
					if(data.StructureSetUnlocked(rewards.m_StructureUnlock))
					{
						// The structure unlock uses a taller panel (240x340) to leave room for the
						// weapon model. The other unlocks shrink it back to 240x160.
						m_UnlockPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 340);
						m_UnlockWeaponImage.SetActive(true);

						if(m_WeaponRender)
						{
							// Removes any model left from an earlier report, so only the new
							// weapon sits under m_WeaponRender.
							foreach(Transform child in m_WeaponRender.transform)
							{
								GameObject.Destroy(child.gameObject);
							}
							
							int weaponIndex = EngineeringBayCanvas.GetEngineeringBayWeaponIndexFromStructureType(rewards.m_StructureUnlock);
							// The prefab path is built from the weapon index, for example index 2
							// loads "FEWeapons/weapon2".
							GameObject weapon = Instantiate(Resources.Load ("FEWeapons/weapon" + weaponIndex), 
							                              m_WeaponRender.transform.position, 
							                              Quaternion.Euler(0, 0, 0)) as GameObject;
							if(weapon != null)
							{
								weapon.transform.parent = m_WeaponRender.transform;
								weapon.transform.localScale = new Vector3(1f, 1f, 1f);
							}
						}

						m_UnlockRewardText.text = "New Research Available";
						newItem = TextDataManager.GetStructureNameText(rewards.m_StructureUnlock);
						m_UnlockImage.sprite = FrontendManager.GetIcon(rewards.m_StructureUnlock.ToString());
					}
				}

				if(rewards.m_StationAbilityUnlock != StationAbilityType.Unknown)
				{
					if(data.StationAbilitySetUnlocked(rewards.m_StationAbilityUnlock))
					{
						m_UnlockPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 160);
						m_UnlockWeaponImage.SetActive(false);
						m_UnlockRewardText.text = "New Research Available";
						newItem = TextDataManager.GetStationAbilityNameText(rewards.m_StationAbilityUnlock);
						m_UnlockImage.sprite = FrontendManager.GetIcon(rewards.m_StationAbilityUnlock.ToString());
					}
				}

				// A negative m_EndlessLevelUnlock means no endless map is unlocked.
				if(rewards.m_EndlessLevelUnlock >= 0)
				{
					if(data.EndlessMapSetUnlocked(rewards.m_EndlessLevelUnlock))
					{
						m_UnlockPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 160);
						m_UnlockWeaponImage.SetActive(false);
						m_UnlockRewardText.text = "New Mode Unlocked";
						newItem = "Random " + rewards.m_EndlessLevelUnlock;
						m_UnlockImage.sprite = FrontendManager.GetIcon("Endless");
					}
				}

			}
			// If no unlock succeeded, this text stays empty, and RunRewardsSequence then keeps the
			// unlock panel hidden.
			m_UnlockText.text = newItem;

			// best mining percent bonus
			bool newBestMinedPercent = false;
			// The best percent is recorded for Endless and Protect whether the run was won or
			// lost.
			if(mode ==  GameMode.Endless || mode == GameMode.Protect) // no restriction on best mining percent on win 
			{
				newBestMinedPercent = data.EndlessMapSetBestMiningPercent(minedPercent, levelSet, (int)diff);
				if(newBestMinedPercent)
				{
					Debug.Log("New Best Mining Percent!: " + minedPercent);
				}
			}

			// The cast truncates. For example, if the multiplier were 0.03, then 1000 crystals
			// would add 30 bucks and 99 crystals would add 2.
			int bucksMiningBonus = (int)(crystalsMined * GlobalDefines.ENDLESS_REWARDS_BUCKS_CRYSTAL_MULTI);
			totalBucksReward = totalBucksReward + bucksMiningBonus; // 3% of crystals mined
			totalBucksReward = totalBucksReward + bucksReward; // mission reward
			totalBucksReward = totalBucksReward + bucksBonusReward;

			int modeAndDifficultyBonus = 0;
			if(mode == GameMode.Protect) // bonus for protection mission
			{
				modeAndDifficultyBonus = modeAndDifficultyBonus + (int)(totalBucksReward * GlobalDefines.ENDLESS_REWARDS_BUCKS_PROTECT_BONUS);
			}
			// Besides the Protect bonus, this holds the difficulty bonus in every mode. Both fractions
			// come from the same subtotal, so they do not compound.
			modeAndDifficultyBonus = modeAndDifficultyBonus + (int)(totalBucksReward * GlobalDefines.DIFFICULTY_REWARD_BUCKS_BONUS[(int)diff]);
			// DIFFICULTY_REWARD_BUCKS_BONUS is indexed by the Difficulty value. For example, a
			// subtotal of 200 with fractions of 0.5 and 0.25 adds 100 + 50, which gives 350.
			totalBucksReward = totalBucksReward + modeAndDifficultyBonus;


			// success bonus for endless
			if(mode ==  GameMode.Endless || mode == GameMode.Protect)
			{
				if(bSuccess)
				{
					// Unlike the bonuses above, the victory bonus is applied to the total that
					// already includes them. For example, 350 with a fraction of 0.2 becomes 420.
					totalBucksReward = totalBucksReward + (int)(totalBucksReward * GlobalDefines.ENDLESS_REWARDS_BUCKS_VICTORY_BONUS);

					StartCoroutine(TriggerDelayedEndlessLevelAchievement(levelSet));
				}
			}

			// campaign completion bonus
			float totalBucksBonus = 0;
			// Adds up the completion fractions of every finished difficulty (indices 0 to 3) of
			// this campaign set. The sum is applied once, in every mode and whether the run was
			// won or lost. For example, 420 with 0.1 + 0.15 becomes 420 + 105 = 525.
			for(int i=0; i<4; ++i)
			{
				if(data.CampaignDifficultyIsComplete(campaignSet, i))
				{
					totalBucksBonus = totalBucksBonus + GlobalDefines.CAMPAIGN_COMPLETION_BUCKS_BONUS[i];
				}
			}
			if(totalBucksBonus > 0)
			{
				totalBucksReward = totalBucksReward + (int)(totalBucksReward * totalBucksBonus);
			}


			// The currencies are added, the record is cleared and the data is saved before any
			// display code runs, so the balances read below already include this reward.
			data.SpaceBucksAdd(totalBucksReward);
			data.SpaceGemsAdd (gemsReward);
			data.RewardsClear();
			PersistentDataManager.Save();

			// Only the parts are reported. The victory bonus and the campaign completion bonus are
			// not passed separately.
			MetricsManager.AddRewardsEvent(campaignSet, levelSet, diff, mode, 
			                                 levelBucksReward, bucksMiningBonus, bucksReward, bucksBonusReward, modeAndDifficultyBonus, gemsReward);

			// For campaign set 1, level 0, the report is skipped and the game goes straight to
			// level select. The rewards above have already been saved.
			if(campaignSet == 1 && levelSet == 0)
			{
				FrontendManager.TransitionToScreen(FrontendManager.FEScreen.LevelSelect);				
			}
			else
			{
				// ClickedBackBtn reads this flag to start the drone reward and possibly the first
				// daily quest.
				if(levelSet >= 1 && bSuccess && (mode == GameMode.Campaign))
				{
					m_ActivateMissionSystem = true;
				}

				string status;
				Color statusColor;

				if(bSuccess)
				{
					status = "Success!";
					statusColor = new Color32(206,255,0,255);
				}
				else
				{
					status = "FAILED";
					statusColor = new Color32(255,0,0,255);
				}
				// GameObject.Find searches the scene's active objects by this path, while the
				// Utils calls below search under this transform.
				Image block = GameObject.Find ("Panel/MainPanel/Panel/statusBlock").GetComponent<Image>();
				if(block)
				{
					block.color = statusColor;
				}

				Utils.UISetTextControl(transform, "Panel/MainPanel/Panel/statusBlock/Text", status);
				Utils.UISetTextControl(transform, "Panel/MainPanel/Panel/titleBar/levelTitle", TextDataManager.GetLevelNameText(campaignSet, levelSet, mode));
				
				Utils.UISetTextControl(transform, "Panel/statsRewards/RewardBucksText", totalBucksReward.ToString());

				// visual display of bonus
				Utils.UISetTextControl(transform, "Panel/statsRewards/RewardBucksBonusText", "<color=#B9FB3CFF>+" + ((int)(totalBucksBonus * 100.0f)).ToString() + "%</color>\n<size=16>Campaign Bonus</size>");

				Utils.UISetTextControl(transform, "Panel/statsBucks/BucksText", data.SpaceBucksGet().ToString());
				Utils.UISetTextControl(transform, "Panel/statsRewardGems/RewardGemsText", gemsReward.ToString());
				Utils.UISetTextControl(transform, "Panel/statsGems/GemsText", data.SpaceGemsGet().ToString());

				if(m_SummaryCrystalMinedText)
				{
					m_SummaryCrystalMinedText.text = crystalsMined.ToString() + " (" + minedPercent.ToString() + "%)";
				}
				if(m_SummaryEnemiesKilledText)
				{
					m_SummaryEnemiesKilledText.text = enemiesKilled.ToString();
				}
				if(m_SummarTimeSurvivedText)
				{
					// For example, 125 seconds gives 2 minutes and 5 seconds, shown as "2:05".
					int minutes = totalSeconds / 60;
					m_SummarTimeSurvivedText.text = minutes.ToString() + ":" + string.Format("{0:00}", totalSeconds - (minutes*60));
				}

				m_BucksRewardValue = totalBucksReward;
				m_GemsRewardValue = gemsReward;

				if(mode == GameMode.Endless || mode == GameMode.Protect)
				{
					m_MinedPercentPanel.SetActive(true);
					m_MinedPercentText.text = minedPercent.ToString() + "%";
					// This is read after EndlessMapSetBestMiningPercent, so the best value already
					// includes this run.
					m_BestMinedPercentText.text = data.EndlessMapGetBestMiningPercent(levelSet, (int)diff).ToString() + "%";
					m_NewBestLabel.SetActive(newBestMinedPercent);
				}
				else
				{
					m_MinedPercentPanel.SetActive(false);
				}

				// On completion, the rewards animation waits until ClickedCampaignCompleteOKBtn is
				// pressed.
				if(campaignComplete)
				{
					if(m_CampaignDifficultyCompleteText)
					{
						m_CampaignDifficultyCompleteText.text = diff.ToString();
					}
					if(m_CampaignBonusText)
					{
						m_CampaignBonusText.text = ((int)(GlobalDefines.CAMPAIGN_COMPLETION_BUCKS_BONUS[(int)diff] * 100.0f)).ToString() + "%";
					}
					if(m_CampaignBonusTotalText)
					{
						m_CampaignBonusTotalText.text = ((int)(totalBucksBonus * 100.0f)).ToString() + "%";
					}
					StartCoroutine(CampaignCompleteSequence());
				}
				else
				{
					StartCoroutine(RunRewardsSequence());
				}
			}
		}


	}

	/// <summary>
	/// Runs on this MonoBehaviour, so if the report is deactivated within 5 seconds, Unity stops
	/// the coroutine before the unlock call.
	/// </summary>
	private IEnumerator TriggerDelayedLevelAchievement(int campaign, int level)
	{
		yield return new WaitForSeconds(5f);
		SocialManager.UnlockAchievementCampaignLevelComplete(campaign, level);
	}

	private IEnumerator TriggerDelayedEndlessLevelAchievement(int level)
	{
		yield return new WaitForSeconds(5f);
		SocialManager.UnlockAchievementEndlessLevelComplete(level);
	}

	/// <summary>
	/// Sets the navigation bar back to the balances before the reward, then counts the bucks over 2
	/// seconds and the gems over 1 second. After that it reveals the mining panel and the unlock
	/// panel, and last the OK button.
	/// </summary>
	private IEnumerator RunRewardsSequence()
	{
		PersistentData data = PersistentDataManager.GetData();
		int curBucks = data.SpaceBucksGet();
		int curGems = data.SpaceGemsGet();

		// For example, a saved balance of 1500 with a reward of 300 makes the bar start at 1200.
		NavigationCanvas.ForceBucksAmount(curBucks - m_BucksRewardValue);
		NavigationCanvas.ForceGemsAmount(curGems - m_GemsRewardValue);

		m_UnlockPanel.SetActive(false);
		// The panel's state is remembered before hiding it, so it comes back only where
		// SetControlsToData turned it on.
		bool displayMiningPercent = m_MinedPercentPanel.activeSelf;
		m_MinedPercentPanel.SetActive(false);
		m_OKButton.SetActive(false);

		yield return new WaitForSeconds(2f);

		Text rewardBucksText = transform.Find("Panel/statsRewards/RewardBucksText").GetComponent<Text>();
		yield return StartCoroutine(ChangeNumberTextDisplay(rewardBucksText, m_BucksRewardValue, 0, 
		                                                                curBucks - m_BucksRewardValue, 
		                                                                curBucks, 
		                                                                true,
		                                                                2));

		yield return new WaitForSeconds(0.5f);

		Text rewardGemsText = transform.Find("Panel/statsRewardGems/RewardGemsText").GetComponent<Text>();
		yield return StartCoroutine(ChangeNumberTextDisplay(rewardGemsText, m_GemsRewardValue, 0, 
		                                                                curGems - m_GemsRewardValue, 
		                                                                curGems, 
		                                                                false,
		                                                                1));

		yield return new WaitForSeconds(0.5f);

		if(displayMiningPercent)
		{
			m_MinedPercentPanel.SetActive(true);
			yield return new WaitForSeconds(0.5f);
		}

		// The text is empty when no unlock succeeded, as set in SetControlsToData.
		if(!string.IsNullOrEmpty(m_UnlockText.text))
		{
			FrontendManager.PlayNewUnlockSound();
			m_UnlockPanel.SetActive(true);
			yield return new WaitForSeconds(1f);
		}

		m_OKButton.SetActive(true);

		NavigationCanvas.Refresh();
	}

	/// <summary>
	/// Each frame, the value is scaled by the fraction of time left. The text shows startNumber
	/// times that fraction, and the total moves from totalStart to totalTarget. For example, with
	/// startNumber 300, time 2 and 0.5 seconds left, the text shows 75, and a total going from 1200
	/// to 1500 shows 1425. If startNumber equals targetNumber, nothing is changed.
	/// </summary>
	private IEnumerator ChangeNumberTextDisplay(Text txt, int startNumber, int targetNumber, int totalStart, int totalTarget, bool bBucks, float time)
	{
		if(startNumber != targetNumber)
		{
			float timeLeft = time;

			while(timeLeft > 0f)
			{
				txt.text = ((int)((timeLeft/time) * startNumber)).ToString();

				int currentTotal = totalTarget - (int)((timeLeft/time) * ((float)totalTarget - (float)totalStart));
				if(bBucks)
					NavigationCanvas.ForceBucksAmount(currentTotal);
				else
					NavigationCanvas.ForceGemsAmount(currentTotal);

				timeLeft = timeLeft - Time.deltaTime;
				yield return null;
			}
			
			// The loop stops as soon as timeLeft drops to zero or below, so the final values are
			// set here.
			txt.text = targetNumber.ToString();
			if(bBucks)
				NavigationCanvas.ForceBucksAmount(totalTarget);
			else
				NavigationCanvas.ForceGemsAmount(totalTarget);
		}
	}

	/// <summary>
	/// Hides the unlock panel, then shows the bonus text after 1 second, the total bonus after 2
	/// seconds and the OK button after 3 seconds.
	/// </summary>
	private IEnumerator CampaignCompleteSequence()
	{
		m_UnlockPanel.SetActive(false);
		m_CampaignCompletePanel.SetActive(true);
		m_CampaignCompleteOKButton.SetActive(false);

		m_CampaignBonusText.gameObject.SetActive(false);
		m_CampaignBonusTotalText.gameObject.SetActive(false);

		yield return new WaitForSeconds(1f);

		m_CampaignBonusText.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		m_CampaignBonusTotalText.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		m_CampaignCompleteOKButton.SetActive(true);
	}
}
