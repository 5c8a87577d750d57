/*
 * Serializable bundle describing one level: its name, campaign and level indices, game mode, and
 * the saved data for each manager.
 */
using UnityEngine;

[System.Serializable]
public class LevelDefinition
{
	public string m_Name;

	public int m_CampaignIndex;
	public int m_LevelIndex;

	public GameMode m_GameMode;
	
	// Manager States
	public AsteroidManagerData m_AsteroidManagerData;
	public PlayerManagerData m_PlayerManagerData;
	public EnemyManagerData m_EnemyManagerData;
	public StructureManagerData m_StructureManagerData;
	public OutpostManagerData m_OutpostManagerData;
}
