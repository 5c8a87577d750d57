/*
 * In online mode, places the sector owner's structures into the level at Start: one opponent base
 * at a random free spot on a ring around the origin, then laser defenses at the positions listed
 * in the sector data, all under an "OpponentStructures" parent. Nothing spawns if the base prefab
 * is unassigned, the mode is not Online, the sector data is null, or its owner ID is empty.
 * Missing laser data still leaves the base in place.
 */
using UnityEngine;

public class OpponentManager : MonoBehaviour
{
    public GameObject m_OpponentBasePrefab = null;
    public GameObject m_OpponentLaserDefensePrefab = null;

    protected GameObject   m_OpponentParentObject  = null;
    /// <summary>
    /// Distance in world units from the origin at which the base is placed.
    /// </summary>
    protected float        m_OpponentBaseDistance  = 40.0f;

    // Use this for initialization
    void Start ()
    {
        if (m_OpponentBasePrefab != null)
        {
            if (PersistentDataManager.GetData().SelectedGameModeGet() == GameMode.Online)
            {
                SectorData data = GameSparksManager.GetCurrentSectorData();

                // maybe the data isn't even loaded yet?
                if (data != null && !data.ownerPlayerID.Equals(string.Empty))
                {
                    m_OpponentParentObject = new GameObject();
                    m_OpponentParentObject.transform.name = "OpponentStructures";
                    SpawnOpponentBase();

                    if (data.opponentLaserDefenses != null)
                    {
                        for (int i = 0; i < data.opponentLaserDefenses.Length; ++i)
                        {
                            SpawnOpponentLaserDefense(data.opponentLaserDefenses[i]);
                        }
                    }
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    protected void SpawnOpponentBase()
    {
        if (m_OpponentBasePrefab != null)
        {
            // Only colliders on the Friendly or Neutral layers make a spot count as taken.
            int layerMask = LayerMask.GetMask("Friendly", "Neutral");
            float requiredSpace = 5.0f;
            GameObject spawnedBase = null;
            
            // find a spot
            bool foundSpot = false;
            Vector3 pos = Vector3.zero;
            // Tries random directions until one ring position has no blocking collider within the
            // test sphere.
            while (foundSpot == false)
            {
                // Direction lies in the XY plane; for example (0.3, -0.4) normalizes to (0.6,
                // -0.8), giving a position of (24, -32, 0) at distance 40.
                Vector3 relativeDirection = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
                relativeDirection.Normalize();
                pos = relativeDirection * m_OpponentBaseDistance;

                // The sphere radius is half of requiredSpace, so 2.5 units around the candidate
                // point must be clear.
                Collider[] foundColliders = Physics.OverlapSphere(pos, requiredSpace / 2.0f, layerMask);
                if (foundColliders.Length == 0)
                {
                    foundSpot = true;
                }
            }

            spawnedBase = Instantiate(m_OpponentBasePrefab, pos, Quaternion.identity);
            if (spawnedBase != null && m_OpponentParentObject != null)
            {
                spawnedBase.transform.SetParent(m_OpponentParentObject.transform);
            }
        }
    }

    protected void SpawnOpponentLaserDefense(Vector2 pos)
    {
        if (m_OpponentLaserDefensePrefab != null)
        {
            // Sector positions are 2D and are placed on the z = 0 plane, the same plane as the
            // base.
            GameObject spawnedDefense = Instantiate(m_OpponentLaserDefensePrefab, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            if (spawnedDefense != null && m_OpponentParentObject != null)
            {
                spawnedDefense.transform.SetParent(m_OpponentParentObject.transform);
            }
        }
    }
}
