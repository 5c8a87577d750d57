using UnityEngine;
using UnityEngine.UI;

// class for serializing and deserializing these data blocks
[System.Serializable]
public class OutpostManagerData
{
	/// <summary>
	/// Public fields of a Serializable class are saved and loaded by Unity; renaming one drops
	/// existing saved values.
	/// </summary>
	public OutpostManagerOutpostData[]  m_FriendlyOutposts;
	public OutpostManagerOutpostData[]  m_EnemyOutposts;
	public int m_NumSpawnedOutposts;
	public float m_SpawnedOutpostDistance;
}

[System.Serializable]
public class OutpostManagerOutpostData
{
	public string       m_NameOverride;
	public Vector2      m_Position;
};

// class for serializing and deserializing these data blocks
[System.Serializable]
public class PlayerManagerData
{
	public float m_Crystal;
}

// class for serializing and deserializing these data blocks
[System.Serializable]
public class StructureManagerData
{
	public StructureManagerPrebuiltStructureData[]  m_Structures;
}

[System.Serializable]
public class StructureManagerPrebuiltStructureData
{
	public string       m_NameOverride;
	/// <summary>
	/// Enums are stored by their underlying number, so reordering StructureType changes what saved
	/// data means.
	/// </summary>
	public StructureType m_Type;
	public Vector2      m_Position;
	public float m_StartingPower;
	public StructureState m_OverrideStartState;
	public bool m_Sellable;
};
