using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the level definition's friendly and enemy outposts, plus m_NumSpawnedOutposts friendly
/// ones spread evenly round a circle of m_SpawnedOutpostDistance, and counts the friendly ones left.
/// </summary>
public class OutpostManager : MonoBehaviour
{
	public GameObject m_FriendlyOutpostPrefab;
	public GameObject m_EnemyOutpostPrefab;

	protected List<GameObject> m_FriendlyOutposts = new List<GameObject>();
	protected List<GameObject> m_EnemyOutposts = new List<GameObject>();
	protected GameObject m_OutpostParent;
	protected bool m_bLevelDataApplied = false;

	protected static OutpostManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;

		// Outposts are placed in Awake so GameUIManager.Start can count them; without a
		// definition yet (level scene started directly) Start tries again.
		InitLevelDefinitionData();
	}

	// Use this for initialization
	void Start()
	{
		InitLevelDefinitionData();
	}

	#region Static

	/// <summary>
	/// Friendly outposts still standing.
	/// </summary>
	public static int GetNumOutposts()
	{
		if (m_Instance)
		{
			m_Instance.m_FriendlyOutposts.RemoveAll(o => o == null);
			return m_Instance.m_FriendlyOutposts.Count;
		}
		return 0;
	}

	public static void ActivateOutpostsEndOfLevelWarp()
	{
		if (m_Instance)
		{
			foreach (GameObject outpost in m_Instance.m_FriendlyOutposts)
			{
				ObjectController controller = outpost ? outpost.GetComponent<ObjectController>() : null;
				if (controller)
				{
					controller.ActivateEndOfLevelWarp(true);
				}
			}
		}
	}

	#endregion Static

	#region LevelDefinitionParsing

	private void InitLevelDefinitionData()
	{
		LevelDefinition levelDef = LevelDefinitionManager.GetCurrentLevelDefinition();
		if (m_bLevelDataApplied || levelDef == null || levelDef.m_OutpostManagerData == null)
		{
			return;
		}
		m_bLevelDataApplied = true;

		OutpostManagerData data = levelDef.m_OutpostManagerData;

		m_OutpostParent = new GameObject();
		m_OutpostParent.name = "Outposts";

		if (data.m_FriendlyOutposts != null)
		{
			foreach (OutpostManagerOutpostData outpost in data.m_FriendlyOutposts)
			{
				SpawnOutpost(m_FriendlyOutpostPrefab, outpost.m_Position, outpost.m_NameOverride, m_FriendlyOutposts);
			}
		}

		if (data.m_EnemyOutposts != null)
		{
			foreach (OutpostManagerOutpostData outpost in data.m_EnemyOutposts)
			{
				SpawnOutpost(m_EnemyOutpostPrefab, outpost.m_Position, outpost.m_NameOverride, m_EnemyOutposts);
			}
		}

		// Evenly spaced from a random start angle: 3 outposts at distance 30 sit 120 degrees apart.
		float startAngle = Random.Range(0.0f, 360.0f);
		for (int i = 0; i < data.m_NumSpawnedOutposts; ++i)
		{
			float angle = Mathf.Deg2Rad * (startAngle + i * 360.0f / data.m_NumSpawnedOutposts);
			Vector2 pos = new Vector2(Mathf.Sin(angle) * data.m_SpawnedOutpostDistance, Mathf.Cos(angle) * data.m_SpawnedOutpostDistance);
			SpawnOutpost(m_FriendlyOutpostPrefab, pos, null, m_FriendlyOutposts);
		}
	}

	private void SpawnOutpost(GameObject prefab, Vector2 position, string nameOverride, List<GameObject> list)
	{
		if (prefab == null)
		{
			Debug.LogError("Outpost prefab not set!");
			return;
		}

		GameObject outpost = Instantiate(prefab, new Vector3(position.x, position.y, 0.0f), Quaternion.identity);
		if (outpost)
		{
			if (!string.IsNullOrEmpty(nameOverride))
			{
				outpost.name = nameOverride;
			}
			outpost.transform.SetParent(m_OutpostParent.transform);
			list.Add(outpost);
		}
	}

	#endregion LevelDefinitionParsing
}
