/*
 * Spawns enemy waves on a timer that runs only while spawning is unpaused, no dialogue is shown
 * and the level is in progress. A level may supply a fixed wave list, each entry with its own
 * type, direction, size and delay, and this list is used first. Once it runs out, or when there is
 * none, each wave's type is drawn by weight and its size grows with the wave number. Start loads
 * level definition values over the inspector defaults before the first interval is computed. A
 * coroutine spreads each wave over about two seconds around a point at spawn distance from the
 * origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{

    public GameObject[] m_EnemyPrefabs;
    /// <summary>
    /// Auto-spawn weight per prefab, with the same index as m_EnemyPrefabs. It is rebuilt from the
    /// level definition when one exists, and unlisted types get 0, so they are never drawn.
    /// </summary>
    public float[] m_EnemyWeights;
    public float m_SpawnInterval = 25.0f;
    public float m_SpawnIntervalVariance = 0.3f;
    public float m_SpawnIntervalVarianceSpeed = 0.3f;
    public float m_SpawnDistanceMin = 75.0f;
    public float m_SpawnDistanceMax = 85.0f;
    /// <summary>
    /// One-based number of the next wave; also the index plus one into m_ManualWaves and the
    /// multiplier for auto-spawn size and health bonus.
    /// </summary>
    protected int m_WaveNumber = 1;
    /// <summary>
    /// Seconds accumulated toward the next wave; a spawn subtracts the wave's time instead of
    /// zeroing it, so overshoot carries into the next wait.
    /// </summary>
    protected float m_SpawnTimer;
    protected float m_NextWaveSpawnTime;
    protected bool m_Paused = false;
    protected EnemyWave[] m_ManualWaves = null;
    protected SectorData m_OnlineSectorData = null;
    protected GameObject m_EnemyParent;

    //TEST
    protected EnemyType TEST_ENEMY_TYPE = EnemyType.NONE;
    /// <summary>
    /// When TEST_ENEMY_TYPE is not NONE, Start spawns one wave at once. Auto-spawned waves then use
    /// the enum value minus 1 as the prefab index and this count as their size.
    /// </summary>
    protected int TEST_ENEMY_NUM = 50;

    #region Instance

    // ** Instance **
    protected static EnemyManager m_Instance = null;
    void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_EnemyParent = new GameObject();
        m_EnemyParent.name = "Enemies";

        // Must run before the interval below is computed so the level's interval settings are the
        // ones used.
        InitLevelDefinitionData();

        m_ManualWaves = EnemyWaveData.GetWaveDataForLevel();
        // The interval oscillates with the wave number: interval + sin(wave × speed) × interval ×
        // variance, which stays within interval × (1 ± variance). With 25, 0.3 and 0.3, wave 1
        // gives 25 + sin(0.3) × 7.5 ≈ 27.2 seconds, in a range of 17.5 to 32.5.
        m_NextWaveSpawnTime = m_SpawnInterval + Mathf.Sin(m_WaveNumber * m_SpawnIntervalVarianceSpeed) * m_SpawnInterval * m_SpawnIntervalVariance;

        
        //TEST
        if (TEST_ENEMY_TYPE != EnemyType.NONE)
        {
            SpawnWave();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // The timer only grows while unpaused, with no dialogue showing and the level InProgress, so
        // time spent in dialogue or pause never counts toward the next wave.
        if (!m_Paused && !DialogManager.IsDialogInProgress()
            && LevelManager.GetLevelState() == LevelManager.LevelState.InProgress)
        {
            m_SpawnTimer += Time.deltaTime;

            //Levels with enemy data use that
            if (m_ManualWaves != null
                && m_WaveNumber <= m_ManualWaves.GetLength(0))
            {
                // Manual waves are taken in order, and each m_SpawnTime counts from the previous
                // wave. If SpawnWave finds no matching prefab, the wave number does not advance,
                // so the same wave is tried again after another m_SpawnTime.
                EnemyWave wave = m_ManualWaves[m_WaveNumber - 1];
                if (m_SpawnTimer >= wave.m_SpawnTime)
                {
                    m_SpawnTimer -= wave.m_SpawnTime;
                    SpawnWave(wave);
                }
            }
            else if (m_SpawnTimer >= m_NextWaveSpawnTime)
            {
                m_SpawnTimer -= m_NextWaveSpawnTime;
                // Set before SpawnWave raises m_WaveNumber, so the wait before wave k (k ≥ 2)
                // comes from k − 1; waves 1 and 2 both wait the value for 1.
                m_NextWaveSpawnTime = m_SpawnInterval + Mathf.Sin(m_WaveNumber * m_SpawnIntervalVarianceSpeed) * m_SpawnInterval * m_SpawnIntervalVariance;
                SpawnWave();
            }
        }
    }

    /// <summary>
    /// Spawns one wave from the first prefab whose EnemyController type matches, then starts the
    /// coroutine and shows the UI notice, ping and speech cue. If no prefab matches, it logs and
    /// returns without counting the wave.
    /// </summary>
    protected void SpawnWave(EnemyWave wave)
    {
        //Find enemy type
        GameObject enemyObj = null;
        foreach (GameObject obj in m_EnemyPrefabs)
        {
            if (obj != null)
            {
                EnemyController ctrl = obj.GetComponent<EnemyController>();
                if (ctrl != null && ctrl.GetEnemyType() == wave.m_Type)
                {
                    enemyObj = obj;
                    break;
                }
            }
        }
        if (enemyObj == null)
        {
            Debug.Log("Cannot find enemy prefab!");
            return;
        }

        // The angle is in degrees, with x from sine and y from cosine, so 0 points along +y and 90
        // along +x. An angle of 90 with a drawn distance of 80 gives (80, 0), and z is then
        // replaced by the fly height.
        Vector3 enemySpawnPos = new Vector3(Mathf.Sin(Mathf.Deg2Rad * wave.m_Position), Mathf.Cos(Mathf.Deg2Rad * wave.m_Position), 0).normalized * Random.Range(m_SpawnDistanceMin, m_SpawnDistanceMax);
        enemySpawnPos.z = GlobalDefines.ENEMY_FLY_HEIGHT;

        // The coroutine runs up to its first yield inside this call, so it reads m_WaveNumber
        // before the increment below.
        StartCoroutine(SpawnSequence(enemyObj, enemySpawnPos, wave.m_Quantity));
        GameUIManager.ShowIncomingWaveUI(wave.m_Quantity, enemyObj.transform.name);
        GameUIManager.TriggerAlertPing();
        AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.SpeechIncoming);

        ++m_WaveNumber;

        if (wave.m_bPauseAfterWaveSpawned)
        {
            // Pausing here holds later waves until something calls SetPause(false), such as a
            // DialogFinished branch.
            SetPause(true);
        }
    }

    /// <summary>
    /// Draws an auto-spawn type by weight among types whose minimum wave has been reached, then
    /// spawns it at a random angle with a size that scales with the wave number. Example: unlocked
    /// weights 2 and 1 give a total of 3; a draw of 2.5 passes the first running sum of 2 and stops
    /// at 3, choosing the second type.
    /// </summary>
    protected void SpawnWave()
    {
        int numEnemies = m_EnemyWeights.GetLength(0);
        float totalWeight = 0;
        for (int i = 0; i < numEnemies; ++i)
        {
            // The GlobalDefines tables are read at i + 1 for prefab i, here and for the spawn
            // quantity below.
            if (m_WaveNumber >= GlobalDefines.ENEMY_MANAGER_MIN_WAVE[i + 1])
            {
                totalWeight += m_EnemyWeights[i];
            }
        }
        float rand = Random.Range(0, totalWeight);
        int enemyIndex = 0;
        totalWeight = 0;
        for (int i = 0; i < numEnemies; ++i)
        {
            if (m_WaveNumber >= GlobalDefines.ENEMY_MANAGER_MIN_WAVE[i + 1])
            {
                totalWeight += m_EnemyWeights[i];
                if (rand <= totalWeight)
                {
                    enemyIndex = i;
                    break;
                }
            }
        }

        // When no unlocked type carries weight, the running sum stays 0 and no wave spawns.
        if (totalWeight == 0)
        {
            Debug.Log("No Enemy Waves Left!");
            return;
        }

        //TEST
        if (TEST_ENEMY_TYPE != EnemyType.NONE)
        {
            enemyIndex = ((int)TEST_ENEMY_TYPE) - 1;
        }

        if (m_EnemyPrefabs[enemyIndex]
            && GlobalDefines.ENEMY_MANAGER_SPAWN_QUANTITY[enemyIndex + 1] > 0) //quantity > 0
        {
            EnemyController controller = m_EnemyPrefabs[enemyIndex].GetComponent<EnemyController>();

            if (controller != null)
            {
                // Size is the per-type quantity times the wave number, truncated and raised to at
                // least 1. A quantity of 0.5 gives 0 at wave 1, which is raised to 1, and 1 at
                // wave 3.
                int numSpawned = (int)(GlobalDefines.ENEMY_MANAGER_SPAWN_QUANTITY[enemyIndex + 1] * m_WaveNumber);

                if (numSpawned < 1)
                {
                    numSpawned = 1;
                }

                //TEST
                if (TEST_ENEMY_TYPE != EnemyType.NONE)
                {
                    numSpawned = TEST_ENEMY_NUM;
                }

                SpawnWave(new EnemyWave(
                    controller.GetEnemyType(),
                    Random.Range(0, 360),
                    numSpawned,
                    0.0f,
                    false));
            }
        }
    }

    /// <summary>
    /// Spreads quantity enemies evenly over about 2 seconds: 4 enemies arrive one every 0.5
    /// seconds, the first on the first frame because the timer starts at 0.
    /// </summary>
    IEnumerator SpawnSequence(GameObject enemyPrefab, Vector3 spawnPos, int quantity)
    {
        float enemySpawnTime = 2.0f / quantity;
        float timer = 0;
        int numSpawned = 0;

        LayerMask layerMask = LayerMask.GetMask("Enemy", "SmallEnemy");
        Vector3 enemySize = enemyPrefab.GetComponent<Collider>().bounds.size;
        float enemyRadius = Mathf.Max(enemySize.x, enemySize.y) * 0.5f;

        //New bonus for high waves
        float healthBonusMulti = 0;
        // The bonus grows linearly past the start wave. With a start wave of 10 and 0.1 per wave,
        // wave 12 gives 0.2, so 100 maximum health becomes 120.
        if (m_WaveNumber > GlobalDefines.ENEMY_HEALTH_BONUS_START_WAVE)
        {
            healthBonusMulti = (m_WaveNumber - GlobalDefines.ENEMY_HEALTH_BONUS_START_WAVE) * GlobalDefines.ENEMY_HEALTH_BONUS_PER_WAVE;
        }


        while (numSpawned < quantity)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                ++numSpawned;

                timer += enemySpawnTime;

                Vector3 Pos = spawnPos;
                Pos.x += Random.Range(-8f, 8f);
                Pos.y += Random.Range(-8f, 8f);

                // Redraws a point within ±8 units each frame until no Enemy or SmallEnemy collider
                // overlaps a sphere of the prefab's half-size, so in a crowded area the remaining
                // enemies wait.
                while (Physics.CheckSphere(Pos, enemyRadius, layerMask))
                {
                    Pos = spawnPos;
                    Pos.x += Random.Range(-8f, 8f);
                    Pos.y += Random.Range(-8f, 8f);

                    yield return 0;
                }

                FXManager.SpawnWarpFX(Pos);

                GameObject enemyObj = Instantiate(enemyPrefab, Pos, Quaternion.identity);
                enemyObj.transform.SetParent(m_EnemyParent.transform);
                // Turns the enemy so its local up axis points toward the world origin in the XY
                // plane.
                enemyObj.transform.rotation = Quaternion.LookRotation(Vector3.forward, new Vector3(-Pos.x, -Pos.y, 0));
                if (healthBonusMulti > 0)
                {
                    Health healthCmp = enemyObj.GetComponent<Health>();
                    if (healthCmp)
                    {
                        float baseHealthMax = healthCmp.GetHealthMax();
                        healthCmp.SetHealthMax(baseHealthMax + baseHealthMax * healthBonusMulti);
                    }
                }
            }
            yield return 0;
        }
    }

    #endregion Instance

    #region Static

    /// <summary>
    /// Toggles spawning; while paused, Update adds nothing to the timer, so the next wave is
    /// delayed by the pause's length.
    /// </summary>
    public static void SetPause(bool paused)
    {
        if (m_Instance)
        {
            m_Instance.m_Paused = paused;
        }
    }

    /// <summary>
    /// Returns the number of the next wave, so 1 before any spawn; 0 when there is no instance.
    /// </summary>
    public static int GetEnemyWave()
    {
        if (m_Instance)
        {
            return m_Instance.m_WaveNumber;
        }
        return 0;
    }

    #endregion Static

    #region LevelDefinitionParsing

    /// <summary>
    /// Overrides weights and spawn settings from the current level definition; with none, the
    /// inspector values stay. A listed type with no matching prefab logs an error and is skipped.
    /// If a type is listed twice, the later weight wins.
    /// </summary>
    private void InitLevelDefinitionData()
    {
        LevelDefinition levelDef = LevelDefinitionManager.GetCurrentLevelDefinition();
        if (levelDef == null)
        {
            return;
        }

        m_EnemyWeights = new float[m_EnemyPrefabs.Length];
        foreach (EnemyManagerAutoSpawnData data in levelDef.m_EnemyManagerData.m_AutoSpawnData)
        {
            int index = -1;
            for (int i = 0 ; i < m_EnemyPrefabs.Length; ++i)
            {
                GameObject prefab = m_EnemyPrefabs[i];
                if (prefab != null
                    && prefab.GetComponent<EnemyController>().GetEnemyType() == data.m_Type)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                Debug.LogError("Prefab for Enemy Type " + data.m_Type.ToString() + " not found!");
            }
            else
            {
                m_EnemyWeights[index] = data.m_Weight;
            }
        }

        m_SpawnInterval = levelDef.m_EnemyManagerData.m_SpawnInterval;
        m_SpawnIntervalVariance = levelDef.m_EnemyManagerData.m_SpawnIntervalVariance;
        m_SpawnIntervalVarianceSpeed = levelDef.m_EnemyManagerData.m_SpawnIntervalVarianceSpeed;
        m_SpawnDistanceMin = levelDef.m_EnemyManagerData.m_SpawnDistanceMin;
        m_SpawnDistanceMax = levelDef.m_EnemyManagerData.m_SpawnDistanceMax;
    }

    #endregion LevelDefinitionParsing
}

/// <summary>
/// Serialized enemy settings of a level definition, copied into EnemyManager by
/// InitLevelDefinitionData.
/// </summary>
[System.Serializable]
public class EnemyManagerData
{
    public EnemyManagerAutoSpawnData[] m_AutoSpawnData;
    public float m_SpawnInterval;
    public float m_SpawnIntervalVariance;
    public float m_SpawnIntervalVarianceSpeed;
    public float m_SpawnDistanceMin;
    public float m_SpawnDistanceMax;


}

/// <summary>
/// One weighted enemy type for auto-spawning; m_Weight counts only relative to the other entries'
/// weights.
/// </summary>
[System.Serializable]
public class EnemyManagerAutoSpawnData
{
    public EnemyType m_Type;
    public float m_Weight;
}
