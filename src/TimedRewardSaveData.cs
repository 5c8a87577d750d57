using System;

/// <summary>
/// The scouting drone reward. Times are ticks; a reward is active from the moment it is issued
/// (m_TimeIssued set) until Reset.
/// </summary>
[Serializable]
public class TimedRewardSaveData
{
	public TimedRewardType m_Reward;
	public long m_TimeIssued;
	public long m_Duration;

	public TimedRewardSaveData()
	{
		Reset();
	}

	public bool IsActive()
	{
		return m_TimeIssued > 0L;
	}

	public void Reset()
	{
		m_Reward = TimedRewardType.Gem_Single;
		m_TimeIssued = 0L;
		m_Duration = 0L;
	}
}
