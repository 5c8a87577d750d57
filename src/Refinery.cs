using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the crystal carriers that ferry crystal from the miners to it. While its structure is
/// built it keeps m_MaxCarriers of them alive, spawning one every m_CarrierSpawnTime.
/// </summary>
public class Refinery : MonoBehaviour
{
	public GameObject m_CarrierPrefab;
	public int m_MaxCarriers = 1;
	public float m_CarrierSpawnTime = 2.0f;

	protected List<CrystalCarrierController> m_Carriers = new List<CrystalCarrierController>();
	protected float m_SpawnTimer;
	protected StructureController m_Structure;

	void Awake()
	{
		m_Structure = GetComponent<StructureController>();
	}

	// Use this for initialization
	void Start()
	{
		// The station adds its own carrier upgrade (AddMaxCarriers); a stand-alone refinery takes
		// the refinery one.
		if (GetComponent<StructureSpaceStationController>() == null)
		{
			AddMaxCarriers((int)PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Refinery_Crystal_Carriers));
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Destroyed carriers compare equal to null and are replaced.
		m_Carriers.RemoveAll(c => c == null);

		if (m_CarrierPrefab == null || m_Carriers.Count >= m_MaxCarriers
			|| (m_Structure != null && m_Structure.GetState() != StructureState.Normal))
		{
			return;
		}

		m_SpawnTimer -= Time.deltaTime;
		if (m_SpawnTimer <= 0.0f)
		{
			m_SpawnTimer = m_CarrierSpawnTime;
			SpawnCarrier();
		}
	}

	public void AddMaxCarriers(int count)
	{
		m_MaxCarriers += count;
	}

	protected void SpawnCarrier()
	{
		Vector3 pos = transform.position;
		pos.z = GlobalDefines.STRUCTURE_REFINERY_CARRIER_HEIGHT;

		GameObject carrierObj = Instantiate(m_CarrierPrefab, pos, Quaternion.identity);
		if (carrierObj)
		{
			carrierObj.transform.SetParent(StructureManager.GetFriendlyUnitParentTransform());

			CrystalCarrierController carrier = carrierObj.GetComponent<CrystalCarrierController>();
			if (carrier)
			{
				carrier.SetOwnerRefinery(this);
				m_Carriers.Add(carrier);
			}
		}
	}
}
