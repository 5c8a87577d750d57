using UnityEngine;

public static class TimedRewardManager
{
	private static TimedRewardSaveData m_Data;

	/// <summary>
	/// Static constructor
	/// </summary>
	static TimedRewardManager()
	{
		// Get
		m_Data = PersistentDataManager.GetData().TimedRewardGetData();
	}

	/// <summary>
	/// Starts a new reward only if none is active; returns false and keeps the current one
	/// otherwise, even though a duration and prize are still rolled here.
	/// </summary>
	public static bool ActivateScoutingDroneReward()
	{
		long randomDuration = 0;
			
		// Set the reward duration time
		randomDuration = (long)UnityEngine.Random.Range( Utils.SystemGetTimeTicksForOneDay() * GlobalDefines.TIMED_REWARD_DURATION_MIN_DAYS, Utils.SystemGetTimeTicksForOneDay() * GlobalDefines.TIMED_REWARD_DURATION_MAX_DAYS );

		// Pick a reward
		// Calc all the weights
		int totalWeight = 0;
		// Only the first 10 weights are summed, and their order must match TimedRewardType so
		// index i maps to reward i.
		for( int i = 0; i < (int)TimedRewardType.Max; i++ )
		{
			totalWeight += GlobalDefines.TIMED_REWARD_WEIGHT[i];
		}
		// Int Range excludes the max, so randomWeight is 0 to totalWeight-1. E.g. weights 5,3,2
		// give 0..9, and 5..7 picks the second reward.
		int randomWeight = UnityEngine.Random.Range( 0, totalWeight );

		// Pick a weighted reward
		TimedRewardType pickedReward = TimedRewardType.Gem_Single;
		// Reused as a running sum; the first entry whose running sum exceeds randomWeight wins, so
		// a zero weight is never picked.
		totalWeight = 0;
		for( int i = 0; i < (int)TimedRewardType.Max; i++ )
		{
			totalWeight += GlobalDefines.TIMED_REWARD_WEIGHT[i];
			if( randomWeight < totalWeight)
			{
				pickedReward = (TimedRewardType)i;
				break;
			}
		}

		// Activate it! -- This will call save
		return TimedRewardManager.ActivateTimedReward( randomDuration, pickedReward );
	}

	/// <summary>
	/// Determines whether this instance is reward active.
	/// </summary>
	/// <returns><c>true</c> if this instance is reward active; otherwise, <c>false</c>.</returns>
	public static bool IsRewardActive()
	{
		return m_Data.IsActive();
	}

	/// <summary>
	/// Determines whether this instance is reward ready to claim.
	/// </summary>
	/// <returns><c>true</c> if this instance is reward ready to claim; otherwise, <c>false</c>.</returns>
	public static bool IsRewardReadyToClaim()
	{
		// Ready once now reaches issue time plus duration; an inactive reward is never ready.
		return m_Data.IsActive() && !( Utils.SystemGetTimeStampTicks() < m_Data.m_TimeIssued + m_Data.m_Duration );
	}

	/// <summary>
	/// Claims the timed reward.
	/// </summary>
	public static bool ClaimTimedReward()
	{
		if( IsRewardReadyToClaim() )
		{		
			// Reset clears the active flag, so the next ActivateScoutingDroneReward can issue a
			// new reward.
			m_Data.Reset();
			
			// Reset will clear active off the timed reward -- Need to save our new state though
			PersistentDataManager.Save();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the hours remaining.
	/// </summary>
	/// <returns>The hours remaining.</returns>
	public static float GetHoursRemaining()
	{
		// If we have one
		if( m_Data.IsActive() )
		{
			// Have we earned it?
			if( IsRewardReadyToClaim() )
			{
				return 0.0f;
			}
			else
			{
				// Sometime in the future
				long remainingTimeTicks = ( m_Data.m_TimeIssued + m_Data.m_Duration ) - Utils.SystemGetTimeStampTicks();				
				return Utils.SystemGetTimeHoursFromTicks( remainingTimeTicks );
			}
		}

		// Return no time left
		return 0.0f;
	}

	/// <summary>
	/// Gets the type of the timed reward.
	/// </summary>
	/// <returns>The timed reward type.</returns>
	public static TimedRewardType GetTimedRewardType()
	{
		if( m_Data.IsActive() )
		{
			return m_Data.m_Reward;
		}
		// With no active reward this falls back to Gem_Single rather than signalling none.
		return TimedRewardType.Gem_Single;
	}

	/// <summary>
	/// Activates the timed reward.
	/// </summary>
	/// <param name="duration">Duration in ticks.</param>
	/// <param name="reward">Reward.</param>
	private static bool ActivateTimedReward( long duration, TimedRewardType reward )
	{
		// Don't set one if we have one active
		if( ! m_Data.IsActive() )
		{
			
			// The wait counts from this moment, so the claim time is this stamp plus the duration.
			m_Data.m_TimeIssued = Utils.SystemGetTimeStampTicks();
			m_Data.m_Duration = duration;
			m_Data.m_Reward = reward;

			// We just set a new one, let's let the user know:
			NotificationManager.SendTimedRewardNotification( (int)Utils.SystemGetTimeTicksToSeconds( m_Data.m_Duration ) );

			// Save 
			PersistentDataManager.Save();
			return true;
		}

		// Didn't
		return false;
	}
}
