using UnityEngine;

/// <summary>
/// Tracks hit points, shows them on a UIBar it adds itself, shows heal FX for HEAL_TIME after any
/// gain, and turns smoke plumes on as health falls.
/// </summary>
public class Health : MonoBehaviour
{
    protected const float HEAL_TIME = 0.5f;

    [System.Serializable]
    public class DamageFX
    {
        public GameObject parent;
        /// <summary>
        /// Fraction of max health at or below which this entry's plume emits; with 0.5 and a max of
        /// 10, smoke starts at 5 HP.
        /// </summary>
        public float healthCoef;
    }
    public DamageFX[] m_DamageFX;

    public float m_HealthMax = 10.0f;

    protected float m_currentHealth;
    /// <summary>
    /// Set once in Awake, so later SetHealthMax calls leave it at the inspector value.
    /// </summary>
    protected float m_initialUnmodifiedHealthMax;
    protected float m_IncomingDamage;
    protected bool m_Invulnerable;
    protected UIBar m_UIBar;
    protected MaterialManager m_MaterialManager;
    protected float m_HealTimer;
    protected GameObject m_HealFXObject;
    protected ParticleSystem[] m_SpawnedDamageFX;

    // Use this for initialization
    void Awake()
    {
        m_currentHealth = m_initialUnmodifiedHealthMax = m_HealthMax;

        // Add a UIBar.
        m_UIBar = gameObject.AddComponent<UIBar>();
        if (m_UIBar)
        {
            m_UIBar.SetAnchorObject(transform);

            // Set up the bar according to its type.
            SetHealthBarStyle(UIBar.Type.Normal);
        }
    }

    // Use this for initialization
    void Start()
    {
        m_MaterialManager = GetComponent<MaterialManager>();
        CreateDamageFX();
    }

    // Update is called once per frame
    void Update()
    {
        // If healing then update the timer.
        if (m_HealTimer > 0.0f)
        {
            m_HealTimer -= Time.deltaTime;
            // Clamping to zero keeps IsHealing false until the next gain.
            if (m_HealTimer <= 0.0f)
            {
                // Timer just completed so clear it and don't show the component.
                m_HealTimer = 0.0f;
                if (m_HealFXObject)
                    Utils.FXObjectSetActive(m_HealFXObject, false);
            }
        }

        UpdateDamageFX();
    }

    public void SetHealthBarStyle(UIBar.Type type, bool enemyColours = false)
    {
        if (m_UIBar)
        {
            m_UIBar.SetBarType(type);

            switch (type)
            {
                case UIBar.Type.Normal:
                    // Needs a Collider on this object; a collider 4 units tall puts the bar 3
                    // units above its centre.
                    m_UIBar.SetOffset(new Vector3(0.0f, GetComponent<Collider>().bounds.size.y / 2.0f + 1.0f, 0.0f));

                    if (enemyColours)
                    {
                        m_UIBar.SetFGColor(Color.red);
                        m_UIBar.SetBGColor(Color.black);
                    }
                    else
                    {
                        m_UIBar.SetBGColor(new Color32(42, 56, 16, 192));
                        m_UIBar.SetFGColor(new Color32(185, 251, 60, 255));
                    }

                    m_UIBar.SetPowerIcon(false);
                    break;
                default:
                    m_UIBar.SetOffset(Vector3.zero);
                    break;
            }
        }
    }

    public void ShowHealthBar(bool bOn)
    {
        if (m_UIBar)
            m_UIBar.SetBarForceDisplay(bOn);
    }

    public float GetCurrentHealth()
    {
        return m_currentHealth;
    }

    public void SetCurrentHealth(float newHealth)
    {
        m_currentHealth = newHealth;
    }

    // Adjusts the health. Negative values work as damage.
    public void ChangeHealth(float HealthMod)
    {
        // Health only changes while the level is being played.
        if (LevelManager.GetLevelState() != LevelManager.LevelState.InProgress)
            return;

        // If invulnerable and this would be a negative affect on health then don't take the damage.
        if (m_Invulnerable && HealthMod < 0.0f)
            return;

        float prevHealth = m_currentHealth;
        // Only the top is clamped here; the bottom is clamped at the death check.
        m_currentHealth += HealthMod;

        // Clamp the current health to the max.
        if (m_currentHealth > m_HealthMax)
            m_currentHealth = m_HealthMax;

        // Applied damage is taken off the tracked amount; with 3 tracked, a hit of -2 leaves 0.99.
        if (HealthMod < 0.0f && m_IncomingDamage > 0.0f)
        {
            // Work out how much of the damage that was being tracked was applied.
            // The -0.01f is present to make sure entities that are dead based on these calcualtions
            // end up being registered as dead.
            m_IncomingDamage += HealthMod - 0.01f;

            // Don't let the tracked damage go below zero.
            if (m_IncomingDamage < 0.0f)
                m_IncomingDamage = 0.0f;
        }

        // Check for death;
        if (m_currentHealth <= 0.0f)
        {
            // Remove the health points at zero.
            m_currentHealth = 0.0f;

            // Dead.
            ObjectController oc = GetComponent<ObjectController>();
            // Objects with an ObjectController die through Kill; any other object is destroyed
            // directly.
            if (oc != null)
            {
                // Kill the object.
                oc.Kill();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Update the UI bar if the health changed.
            if (m_UIBar && m_currentHealth != prevHealth)
                m_UIBar.SetBarCoef(m_currentHealth / m_HealthMax);

            // If the health went up then this is healing.
            if (m_currentHealth > prevHealth)
            {
                // Every gain restarts the full timer, so repeated small heals keep the FX showing.
                m_HealTimer = HEAL_TIME;
                if (m_HealFXObject)
                    Utils.FXObjectSetActive(m_HealFXObject, true);
            }

            // Update the damage overlay if the health changed.
            if (m_MaterialManager != null && m_currentHealth != prevHealth)
                m_MaterialManager.SetMaterialDamageOverlayCoef(1.0f - (m_currentHealth / m_HealthMax));
        }
    }

    public float GetHealthMax()
    {
        return m_HealthMax;
    }

    public void SetHealthMax(float newHealthMax)
    {
        // Also refills current health to the new max; the bar and overlay keep their old values
        // until the next health change.
        m_currentHealth = m_HealthMax = newHealthMax;
    }

    public float GetInitialUnmodifiedHealthMax()
    {
        return m_initialUnmodifiedHealthMax;
    }

    public bool IsHealing()
    {
        return m_HealTimer > 0.0f;
    }

    public void AddIncomingDamage(float damage)
    {
        m_IncomingDamage += damage;
    }

    public bool HasHealthGreaterThanIncomingDamage()
    {
        // Compares against the damage reserved through AddIncomingDamage, not against damage
        // already applied.
        return (m_currentHealth > m_IncomingDamage);
    }

    public void SetHealthBarPowerDrainIcon(bool drainOn)
    {
        if (m_UIBar)
            m_UIBar.SetPowerDrainIcon(drainOn);
    }

    public bool IsInvulnerable()
    {
        return m_Invulnerable;
    }

    public void SetInvulnerable(bool bInvulnerable)
    {
        m_Invulnerable = bInvulnerable;
    }

    public void UseHealFX(bool use)
    {
        if (!use)
        {
            if (m_HealFXObject)
            {
                Destroy(m_HealFXObject);
                m_HealFXObject = null;
            }
        }

        // Keeps at most one heal FX; it starts hidden and is shown only by a health gain.
        if (use && m_HealFXObject == null)
        {
            // Spawn a healing FX.
            m_HealFXObject = FXManager.SpawnHealFX(transform.position);
            if (m_HealFXObject)
            {
                m_HealFXObject.transform.SetParent(transform);

                Collider collider = GetComponent<Collider>();
                if (collider)
                {
                    // 1.8 times the collider bounds; 2x2x2 bounds give a 3.6 scale.
                    Vector3 scale = collider.bounds.size * 1.8f;
                    m_HealFXObject.transform.localScale = scale;
                }

                Utils.FXObjectSetActive(m_HealFXObject, false);
            }
        }
    }

    /// <summary>
    /// Every entry needs a parent. Plume indices match m_DamageFX indices, which UpdateDamageFX
    /// relies on.
    /// </summary>
    private void CreateDamageFX()
    {
        // If this health has emission particles defined then set them up.
        if (m_DamageFX.Length > 0)
        {
            m_SpawnedDamageFX = new ParticleSystem[m_DamageFX.Length];
            for (int index = 0; index < m_DamageFX.Length; ++index)
            {
                GameObject fx = FXManager.SpawnSmokePlumeFX();
                fx.transform.SetParent(m_DamageFX[index].parent.transform, false);
                m_SpawnedDamageFX[index] = fx.GetComponent<ParticleSystem>();
            }
        }
    }

    private void UpdateDamageFX()
    {
        // Turn each damage emitter on or off based on the current health ratio.
        if (m_SpawnedDamageFX != null)
        {
            // Needs a non-zero m_HealthMax.
            float hpCoef = m_currentHealth / m_HealthMax;
            for (int index = 0; index < m_SpawnedDamageFX.Length; ++index)
            {
                var emission = m_SpawnedDamageFX[index].emission;
                bool shouldBeEmitting = (hpCoef <= m_DamageFX[index].healthCoef);
                // Writes only on a change, so the emission module is not set every frame.
                if (emission.enabled != shouldBeEmitting)
                    emission.enabled = shouldBeEmitting;
            }
        }
    }
}
