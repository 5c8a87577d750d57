/*
 * Represents one mission goal that moves from Inactive to Active and then to Complete or Failed.
 * The constructor stores the goal settings and calls Reset. Activate records a baseline from the
 * running game totals and looks up the target object by name, so counted progress starts from
 * activation. CheckCompletion is polled while the goal is active and returns true only on the call
 * that moves the status to Complete or Failed. GetGoalText formats the amount still remaining for
 * display.
 */
using UnityEngine;
using System;

public class Objective
{
	public enum Status
	{
		Inactive,
		Active,
		Complete,
		Failed,
		Max
	}
	
	public enum Type
	{
		None,
		ObjectPowered,
		MiningQuota,
		EnemyKillQuota,
		TimeQuota,
		BuildFriendlyShipsQuota,
		ObjectDestroyed,
		StructureUpgraded,
		EnemyWaveQuota,
		MineAllAsteroids,
		ObjectProtectedTime,
		ObjectProtectedMining,
		Max
	}
	
	public int					m_ID;
	public Status				m_Status;
	public Type					m_Type;
	public int					m_TargetType;
	public string				m_TargetName = string.Empty;
	public GameObject			m_Target;
	public int					m_Quota;
	public string				m_TextKey = string.Empty;
	public bool					m_GoalHidden;
			
	/// <summary>
	/// The comparison value captured at Activate; progress is measured as the difference from it.
	/// </summary>
	protected int				m_StartingQuota;
	
	protected string			m_GoalType = string.Empty;
	
	public Objective()
	{}
	
	public Objective(int id, Type type, string targetName, int quota, string textKey, int targetType = 0, bool goalHidden = false)
	{
		m_ID = id;
		m_Type = type;
		m_TargetName = targetName;
		m_TargetType = targetType;
		m_Quota = quota;
		m_TextKey = textKey;
		m_GoalHidden = goalHidden;
		
		if (GlobalDefines.DEBUG_QUICK_OBJECTIVES)
			m_Quota = (int)(m_Quota * 0.10f);
	
		Reset();
	} 
	
	public void Reset()
	{
		m_Status = Objective.Status.Inactive;
		m_Target = null;
		m_StartingQuota = 0;
	}
	
	public void Activate()
	{
		m_Status = Objective.Status.Active;
		
		// Baseline for the quota types: with 300 crystals already mined and a quota of 500, the
		// goal completes at a total of 800.
		m_StartingQuota = GetQuotaComparisonValue();
		
		// With no target name the target stays null from Reset, so an ObjectDestroyed goal
		// completes at the first check and the target-based goals fail.
		if (m_TargetName != string.Empty)
			m_Target = GameObject.Find(m_TargetName);
	}
	
	public bool CheckCompletion()
	{
		if (m_Status == Objective.Status.Active)
		{
			if (m_Type == Objective.Type.ObjectPowered)
			{
				// Unity's bool conversion is false for destroyed objects, so a lost target fails
				// the goal, while a live target without a PowerBattery leaves the goal active.
				if (m_Target)
				{
					PowerBattery pb = m_Target.GetComponent<PowerBattery>();
					if (pb)
					{
						if (pb.GetPower() > 0.0f)
						{
							m_Status = Objective.Status.Complete;
							return true;
						}
						return false;
					}
				}
				else
				{
					m_Status = Objective.Status.Failed;
					return true;	
				}
			}
			else if (m_Type == Objective.Type.ObjectDestroyed)
			{
				if (m_Target == null)
				{
					m_Status = Objective.Status.Complete;
					return true;
				}
				return false;
			}
			else if (m_Type == Objective.Type.StructureUpgraded)
			{
				if (m_Target)
				{
					StructureController sc = m_Target.GetComponent<StructureController>();
					if (sc)
					{
						if (sc.GetCurrentUpgradeLevel() > 0)
						{
							m_Status = Objective.Status.Complete;
							return true;
						}
						return false;
					}
				}
				else
				{
					m_Status = Objective.Status.Failed;
					return true;	
				}
			}
			else if (m_Type == Objective.Type.MineAllAsteroids)
			{
				if (AsteroidManager.GetAsteroidsRemaining() <= 0)
				{
					m_Status = Objective.Status.Complete;
					return true;
				}
				return false;
			}
			else if (m_Type == Objective.Type.ObjectProtectedTime || m_Type == Objective.Type.ObjectProtectedMining)
			{
				if (m_Target)
				{
					// The target must survive until the amount counted since activation reaches
					// the quota.
					if (GetQuotaComparisonValue() - m_StartingQuota >= m_Quota)
					{
						m_Status = Objective.Status.Complete;
						return true;
					}
				}
				else
				{
					m_Status = Objective.Status.Failed;
					return true;	
				}
			}
			else
			{
				// Covers the plain quota types; a type with no comparison value reads 0, so it
				// completes only if the quota is 0 or less.
				if (GetQuotaComparisonValue() - m_StartingQuota >= m_Quota)
				{
					m_Status = Objective.Status.Complete;
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	public string GetGoalText()
	{
		if (m_Status == Objective.Status.Active && !m_GoalHidden)
		{
			if (m_Type == Objective.Type.MiningQuota || 
				m_Type == Objective.Type.ObjectProtectedMining ||
				m_Type == Objective.Type.EnemyKillQuota || 
				m_Type == Objective.Type.BuildFriendlyShipsQuota ||
				m_Type == Objective.Type.EnemyWaveQuota)
			{
				// Remaining amount: a quota of 500, a start of 300 and 650 now gives 150.
				int goalValue = m_Quota + m_StartingQuota - GetQuotaComparisonValue();
				
				if (m_Type == Objective.Type.MiningQuota || m_Type == Objective.Type.ObjectProtectedMining)
					m_GoalType = "<size=12><color=#B9FB3CFF>Crystals to be mined: </color></size>\n";
				
				if (m_Type == Objective.Type.EnemyKillQuota)
					m_GoalType = "<size=12><color=#B9FB3CFF>Enemies left to kill: </color></size>\n";
				
				if (m_Type == Objective.Type.BuildFriendlyShipsQuota)
					m_GoalType = "<size=12><color=#B9FB3CFF>Ships to build: </color></size>\n";
				
				if (m_Type == Objective.Type.EnemyWaveQuota)
					m_GoalType = "<size=12><color=#B9FB3CFF>Enemy waves left: </color></size>\n";
				
				return m_GoalType + goalValue.ToString();
			}	
			if (m_Type == Objective.Type.TimeQuota || m_Type == Objective.Type.ObjectProtectedTime)
			{
				int goalValue = m_Quota + m_StartingQuota - GetQuotaComparisonValue();
				int minutes = goalValue/60;
				
				m_GoalType = "<size=12><color=#B9FB3CFF>Time left: </color></size>\n";
				
				// Seconds are padded to two digits, so 65 seconds left shows as 1:05.
				return m_GoalType + minutes.ToString() + ":" + string.Format("{0:00}", goalValue - minutes * 60);
			}
		}
		
		return string.Empty;
	}
	
	protected int GetQuotaComparisonValue()
	{
		if (m_Type == Objective.Type.MiningQuota || m_Type == Objective.Type.ObjectProtectedMining)
		{
			return (int)PlayerManager.GetCrystalMinedTotal();
		}
		else if (m_Type == Objective.Type.EnemyKillQuota)
		{
			// A positive target type narrows the count to that enemy type, while 0 counts every
			// kill.
			if (m_TargetType > 0)
				return PlayerManager.GetEnemiesKilledType((EnemyType)m_TargetType);
			else
				return PlayerManager.GetEnemiesKilledTotal();
		}
		else if (m_Type == Objective.Type.TimeQuota)
		{
			return (int)PlayerManager.GetTotalTime();
		}
		else if (m_Type == Objective.Type.BuildFriendlyShipsQuota)
		{
			return (int)PlayerManager.GetFriendlyShipsBuiltTotal();
		}
		else if (m_Type == Objective.Type.EnemyWaveQuota)
		{
			return EnemyManager.GetEnemyWave();
		}
		else if (m_Type == Objective.Type.ObjectProtectedTime)
		{
			return (int)PlayerManager.GetTotalTime();
		}
		
		return 0;
	}
}
