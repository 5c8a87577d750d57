/*
 * Holds fixed campaign tables for campaign 1: one reward per level and the structures some levels
 * require. GetReward maps a 1-based level number to an entry of a static array.
 * GetRequiredStructuresForLevel hard-codes level numbers. Both return null for other campaigns or
 * levels.
 */
using UnityEngine;

/// <summary>
/// A collection of data that creates the campaign.
/// </summary>
public static class CampaignData
{
    public class Reward
    {
        public int          m_Bucks;
        public StructureType m_StructureUnlock;
        public StationAbilityType m_StationAbilityUnlock;
        public int          m_EndlessLevelUnlock;

        /// <summary>
        /// Each constructor fills one unlock kind. The others get StructureType.Unknown,
        /// StationAbilityType.Unknown or -1, so a reader can test which unlock a reward carries.
        /// </summary>
        public Reward(int bucks, StructureType structureUnlock)
        {
            m_Bucks                 = bucks;
            m_StructureUnlock       = structureUnlock;
            m_StationAbilityUnlock  = StationAbilityType.Unknown;
            m_EndlessLevelUnlock    = -1;
        }

        public Reward(int bucks, StationAbilityType stationAbilityUnlock)
        {
            m_Bucks                 = bucks;
            m_StructureUnlock       = StructureType.Unknown;
            m_StationAbilityUnlock  = stationAbilityUnlock;
            m_EndlessLevelUnlock    = -1;
        }

        public Reward(int bucks, int endlessLevelUnlock)
        {
            m_Bucks                 = bucks;
            m_StructureUnlock       = StructureType.Unknown;
            m_StationAbilityUnlock  = StationAbilityType.Unknown;
            m_EndlessLevelUnlock    = endlessLevelUnlock;
        }
    }

    /// <summary>
    /// Entry i is the reward for level i + 1, so there are 18 levels. The final (200, -1) entry
    /// sets m_EndlessLevelUnlock to the same -1 that marks no endless unlock.
    /// </summary>
    private static Reward[] m_Rewards = new Reward[]
    {
        new Reward(100, StructureType.Miner),
        new Reward(100, StructureType.LaserTurret),
        new Reward(100, StructureType.Shipyard),
        new Reward(100, StructureType.RepairStation),

        new Reward(120, 1),  
        new Reward(120, StructureType.MissileTurret), 
        new Reward(120, StructureType.InterceptorTurret),

        new Reward(120, 2),  
        new Reward(120, StructureType.PowerGenerator),
        new Reward(150, StructureType.Refinery),
        new Reward(120, StructureType.BeamTurret),
        new Reward(120, StructureType.Radar),

        new Reward(120, 3), 
        new Reward(120, StructureType.RailgunTurret),   
        new Reward(150, 4), 
        new Reward(150, StationAbilityType.Nova),
        
        new Reward(150, 5),
        new Reward(200, -1)
    };

    /// <summary>
    /// Get the reward for a certain campaign and level.
    /// </summary>
    /// <returns>
    /// The reward. NULL if none
    /// </returns>
    /// <param name="campaign">The campaign in question</param>
    /// <param name="level">Level.</param>
    public static Reward GetReward(int campaign, int level)
    {
        if(campaign == 1)
        {
            // Level 5 maps to index 4, which is Reward(120, 1). Level 0, a negative level, or any
            // level above 18 falls through to null.
            if(level > 0 && level <= m_Rewards.Length)
            {
                return m_Rewards[level - 1];
            }
        }

        return null;
    }

    public static StructureType[] GetRequiredStructuresForLevel(int campaign, int level)
    {
        if(campaign == 1)
        {
            // Level 2 requires the Miner unlocked at level 1, and level 9 requires the Shipyard
            // unlocked at level 3. Every other level returns null, not an empty array.
            if(level == 2)
            {
                return new StructureType[] { StructureType.Miner };
            }
            else if(level == 9)
            {
                return new StructureType[] { StructureType.Shipyard };
            }
        }

        return null;
    }
}
