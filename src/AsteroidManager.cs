/*
 * Builds the level's asteroid field when the scene starts, then counts asteroids down as they are
 * mined out. Start first places the fixed asteroids from the current level definition, which also
 * replaces the inspector's random-spawn settings. It then scatters random asteroids until their
 * estimated crystal reaches the target, and finally tallies every CrystalStore found for the
 * remaining count and the starting crystal total. The static methods reach this state through the
 * instance stored in Awake, so they need a manager whose Awake has already run.
 */
using UnityEngine;

public class AsteroidManager : MonoBehaviour 
{
    public GameObject m_AsteroidPrefab;
    public float m_TotalCrystalToSpawn;
    public float m_CrystalCoef = 1.0f;
    public float m_AsteroidSizeMax = 3.0f;
    public float m_AsteroidSizeMin = 1.0f;
    public float m_RangeMax = 50.0f;

	/// <summary>
	/// Decremented by AsteroidFullyMined and read through GetAsteroidsRemaining.
	/// </summary>
	protected int m_AsteroidsRemaining;
    protected float m_AsteroidTotalCrystal;

    protected GameObject m_AsteroidParent;

    protected static AsteroidManager m_Instance = null;

	void Awake()
	{
        m_Instance = this;
	}

    // Use this for initialization
    void Start () 
	{
        // Must come before SpawnAsteroids: it creates m_AsteroidParent, which spawned asteroids
        // are parented to, and loads the spawn settings.
        InitLevelDefinitionData();

		// Create all the asteroids
		SpawnAsteroids();

		// Find all the asteroids in our world
		CrystalStore[] crystalObjectArray = FindObjectsOfType<CrystalStore>();

		if (crystalObjectArray != null)
		{
			// Counts every CrystalStore found, whether it came from the level definition, the
			// random spawn or the scene itself.
			m_AsteroidsRemaining = crystalObjectArray.Length;

			// Get the total crystal in the asteroids
			foreach (CrystalStore crystalStore in crystalObjectArray)
			{
				m_AsteroidTotalCrystal += crystalStore.m_Crystal;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public static void AsteroidFullyMined()
	{
		// The guard keeps the count from going below zero on extra calls, and victory is checked
		// only on the step from one to zero.
		if (m_Instance.m_AsteroidsRemaining > 0)
		{
			m_Instance.m_AsteroidsRemaining--;

			if (m_Instance.m_AsteroidsRemaining == 0)
			{
				// Check if we have won
                GameMode gameMode = PersistentDataManager.GetData().SelectedGameModeGet();
                // In any other game mode, reaching zero triggers nothing here.
                if (gameMode == GameMode.Endless || gameMode == GameMode.Protect)
                {
                    // we have won for endless mode
                    LevelManager.ActivateVictorySequence();
                }
			}
		}
	}

	public static int GetAsteroidsRemaining()
	{
		return m_Instance.m_AsteroidsRemaining;
	}

    public static float GetAsteroidTotalLevelStartingCrystal()
    {
        return m_Instance.m_AsteroidTotalCrystal;
    }

    protected void SpawnAsteroids()
    {
        // With a level definition these values come from it, so a target of zero or less there
        // skips random spawning.
        if (m_AsteroidPrefab != null && m_TotalCrystalToSpawn > 0.0f)
        {
            int layer_mask = LayerMask.GetMask("Friendly", "Neutral");

            float crystalTotalSpawned = 0.0f;
            float scale = 0.0f;
            // The last asteroid can overshoot the target, because the check runs only before each
            // new asteroid.
            while (crystalTotalSpawned < m_TotalCrystalToSpawn)
            {
                // find a place to spawn
                Vector3 position = Vector3.zero;
                bool bPositionFound = false;
                while (!bPositionFound)
                {
                    // How big is it?
                    scale = Random.Range(m_AsteroidSizeMin, m_AsteroidSizeMax);

                    Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
                    dir.Normalize();

                    // Bigger asteroids land farther out: with min 1, max 3, range 50 and scale 2,
                    // (2-1)/(3-1)*50 = 25, times 0.6 to 1.0 gives 15 to 25.
                    float distance = (scale - m_AsteroidSizeMin) / (m_AsteroidSizeMax - m_AsteroidSizeMin) * m_RangeMax * Random.Range(0.6f, 1.0f);

                    // clamp min
                    if (distance < 8.0f)
                    {
                        distance = 8.0f;
                    }

                    position = dir * distance;

                    // Make sure we aren't close to something else first
                    Collider[] colliders = Physics.OverlapSphere(position, scale / 2.0f, layer_mask);
                    if (colliders.Length == 0)
                    {
                        // perfect -- add it as possible for usage
                        crystalTotalSpawned += (scale * scale * scale) * GlobalDefines.CMP_CRYSTAL_STORE_SCALE_MULTI;
                        bPositionFound = true;
                    }
                }

                GameObject newAsteroid = Instantiate(m_AsteroidPrefab, position, Quaternion.identity);
                if (newAsteroid != null)
                {
                    // Put under parent
                    newAsteroid.transform.SetParent(m_AsteroidParent.transform);

                    CrystalStore newAsteroidCrystalStore = newAsteroid.GetComponent<CrystalStore>();
                    
                    // Random asteroids take their crystal from SetAsteroidSize rather than from
                    // the object's size, unlike the fixed asteroids below.
                    newAsteroidCrystalStore.m_SetCrystalToObjectSize = false;

                    newAsteroidCrystalStore.SetAsteroidSize(scale);

                    // Scale down value of 
                    newAsteroidCrystalStore.SetCrystalCoef(m_CrystalCoef);
                }
            }
        }
    }

    private void InitLevelDefinitionData()
    {
        LevelDefinition levelDefinition = LevelDefinitionManager.GetCurrentLevelDefinition();

        // First create an empty game object; without a level definition the inspector's values
        // spawn under it.
        m_AsteroidParent = new GameObject();
        m_AsteroidParent.name = "Asteroids";

        // With no definition there are no fixed asteroids, and the inspector's spawn settings stay
        // in use.
        if (levelDefinition == null)
        {
            return;
        }

        GameObject newAsteroid = null;
        foreach (AsteroidData asteroidData in levelDefinition.m_AsteroidManagerData.m_Asteroids)
        {
            newAsteroid = Instantiate(m_AsteroidPrefab, asteroidData.m_Position, Quaternion.identity);
            if (newAsteroid != null)
            {
                if (!string.IsNullOrEmpty(asteroidData.m_NameOverride))
                {
                    newAsteroid.name = asteroidData.m_NameOverride;
                }

                // Put under parent
                newAsteroid.transform.SetParent(m_AsteroidParent.transform);

                // scale it
                newAsteroid.transform.localScale = asteroidData.m_Scale;

                CrystalStore crystalStore = newAsteroid.GetComponent<CrystalStore>();

                // Set crystal to be based on scale
                crystalStore.m_SetCrystalToObjectSize = true;
            }
        }

        // Copied after the fixed asteroids are placed, these override the inspector values that
        // SpawnAsteroids reads next.
        m_TotalCrystalToSpawn = levelDefinition.m_AsteroidManagerData.m_TotalCrystalToSpawn;
        m_CrystalCoef = levelDefinition.m_AsteroidManagerData.m_CrystalCoef;
        m_AsteroidSizeMax = levelDefinition.m_AsteroidManagerData.m_AsteroidSizeMax;
        m_AsteroidSizeMin = levelDefinition.m_AsteroidManagerData.m_AsteroidSizeMin;
        m_RangeMax = levelDefinition.m_AsteroidManagerData.m_RangeMax;
    }
}
