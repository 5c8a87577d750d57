/*
 * Caches scene lookups by tag and searches for PowerGenerator and Miner components, so repeated
 * queries within a short window reuse one search. LateUpdate runs three independent timers that
 * drop each cache after its own GlobalDefines period, and the next getter call searches the scene
 * again. Until then, callers may get objects destroyed since the last search and miss ones created
 * after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectCacheManager : MonoBehaviour
{
	protected static ObjectCacheManager m_Instance = null;

	protected float m_TagListResetTimer = 0;
	protected Dictionary<string, GameObject[]> m_GameObjectTagDictionary = new Dictionary<string, GameObject[]>();

	protected PowerGenerator[] m_PowerGenArray;
	protected float m_PowerGenResetTimer = 0;
	
	protected Miner[] m_MinerArray;
	protected float m_MinerResetTimer = 0;

	void Awake()
	{
		// Each Awake overwrites the static reference, so the last instance to wake serves all
		// getters.
		m_Instance = this;
	}

	void Start()
	{
	}

	void LateUpdate()
	{
		m_TagListResetTimer += Time.deltaTime;
		if(m_TagListResetTimer >= GlobalDefines.OBJECT_CACHE_MANAGER_TAG_LIST_RESET_TIME)
		{
			// Subtracting the period rather than zeroing keeps leftover time, e.g. with a period
			// of 1.0 a timer at 1.3 resets to 0.3 and the next reset comes sooner.
			m_TagListResetTimer -= GlobalDefines.OBJECT_CACHE_MANAGER_TAG_LIST_RESET_TIME;
			m_GameObjectTagDictionary.Clear();
		}

		m_PowerGenResetTimer += Time.deltaTime;
		if(m_PowerGenResetTimer >= GlobalDefines.OBJECT_CACHE_MANAGER_POWER_GEN_LIST_RESET_TIME)
		{
			m_PowerGenResetTimer -= GlobalDefines.OBJECT_CACHE_MANAGER_POWER_GEN_LIST_RESET_TIME;
			m_PowerGenArray = null;
		}

		m_MinerResetTimer += Time.deltaTime;
		if(m_MinerResetTimer >= GlobalDefines.OBJECT_CACHE_MANAGER_MINER_LIST_RESET_TIME)
		{
			m_MinerResetTimer -= GlobalDefines.OBJECT_CACHE_MANAGER_MINER_LIST_RESET_TIME;
			m_MinerArray = null;
		}
	}

	public static GameObject[] GetObjectsWithTag(string tag)
	{
		GameObject[] goArray = null;
		// A cached entry is reused even when its array is empty, so a tag with no objects is not
		// searched again until the next reset.
		if(!m_Instance.m_GameObjectTagDictionary.TryGetValue(tag, out goArray))
		{
			Utils.ProfilerStartSample("GetObjectsWithTag");
			
			goArray = GameObject.FindGameObjectsWithTag(tag);
			m_Instance.m_GameObjectTagDictionary.Add(tag, goArray);

			Utils.ProfilerEndSample();
		}

		return goArray;
	}

	public static PowerGenerator[] GetPowerGenerators()
	{
		if(m_Instance.m_PowerGenArray == null)
		{
			m_Instance.m_PowerGenArray = GameObject.FindObjectsOfType<PowerGenerator>();
		}

		return m_Instance.m_PowerGenArray;
	}

	public static Miner[] GetMiners()
	{
		if(m_Instance.m_MinerArray == null)
		{
			m_Instance.m_MinerArray = GameObject.FindObjectsOfType<Miner>();
		}
		
		return m_Instance.m_MinerArray;
	}
}
