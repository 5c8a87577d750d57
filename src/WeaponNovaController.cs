/*
 * Expanding nova blast whose radius grows linearly to the nova range over the nova lifetime. Each
 * frame it damages the enemy, small enemy and enemy structure layers inside that radius, while
 * FixedUpdate pushes only the enemy and small enemy layers. Its meshes fade out once FADE_TIME
 * seconds have passed. After the lifetime it hides them, stops emission and destroys itself once
 * no particles remain.
 */
using UnityEngine;

public class WeaponNovaController : MonoBehaviour
{
    private const float FADE_TIME = 2.0f;

    public ParticleSystem m_ParticleSystem;

    protected float m_LifeTime = 0.0f;
    protected MeshRenderer[] m_MeshRenderers;

    ParticleSystem.EmissionModule m_Emission;

    void Start()
    {
        m_MeshRenderers = GetComponentsInChildren<MeshRenderer>();
        if (m_ParticleSystem)
        {
            m_Emission = m_ParticleSystem.emission;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float lastLifeTime = m_LifeTime;

        m_LifeTime += Time.deltaTime;
        if (m_LifeTime > GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_LIFETIME)
        {
            // Clamped to exactly the lifetime (4 s) so the `<` check in FixedUpdate stops the push.
            m_LifeTime = GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_LIFETIME;

            // The return below skips the damage step, so no frame past the lifetime deals damage.
            foreach (MeshRenderer mr in m_MeshRenderers)
            {
                if(mr)
                {
                    mr.enabled = false;
                }
            }

            if (m_ParticleSystem)
            {
                m_Emission.enabled = false;
                if (m_ParticleSystem.particleCount == 0)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }

            return;
        }

        float distMagnitude = GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_RANGE * (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_LIFETIME);
        float scale = distMagnitude * 2.0f;
        transform.localScale = new Vector3(scale, scale, scale);

        if (m_LifeTime > FADE_TIME)
        {
            // Alpha drops by 1 per FADE_TIME seconds after the first FADE_TIME: at 3 s it is 0.5
            // and at 4 s it is 0.
            SetMeshAlpha(1.0f - (m_LifeTime - FADE_TIME) / FADE_TIME);
        }


        // Apply damage to all targets
        lastLifeTime = m_LifeTime - lastLifeTime;

        // lastLifeTime now holds the time advanced this frame, so the damage is a per-second rate
        // scaled by the frame length.
        if (lastLifeTime > 0.0f)
        {
            int mask = LayerMask.GetMask("Enemy", "EnemyStructure", "SmallEnemy");
            // The Nova_Damage upgrade adds a fraction of base damage: an effect of 0.5 gives 1.5
            // times the base per second.
            float damage = lastLifeTime * (GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_BASE_DAMAGE + (GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_BASE_DAMAGE * PersistentDataManager.GetData().PersistentUpgradeGetEffect((int)PersistentUpgradeType.Nova_Damage)));

            Utils.ApplyDamageToTargetsInArea(transform.position, distMagnitude, damage, mask, false);
        }
    }

    void FixedUpdate()
    {
        if (m_LifeTime < GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_LIFETIME)
        {
            Utils.ApplyEMPPhysicsForceToTargetsInArea(transform.position, GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_RANGE * (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_LIFETIME), GlobalDefines.PHYSICS_NOVA_FORCE, LayerMask.GetMask("Enemy", "SmallEnemy"));
        }
    }

    void SetMeshAlpha(float alpha)
    {
        if(m_MeshRenderers != null)
        {
            Color col = new Color(1, 1, 1, alpha);
            foreach (MeshRenderer mr in m_MeshRenderers)
            {
                if(mr)
                {
                    // Reading material gives each renderer its own instance, so the colour change
                    // affects only this blast.
                    mr.material.SetColor("_Color", col);
                }
            }
        }
    }

    void OnDestroy()
    {
        // The material copies that SetMeshAlpha made go with the blast.
        if (m_MeshRenderers != null)
        {
            foreach (MeshRenderer mr in m_MeshRenderers)
            {
                if (mr)
                {
                    Destroy(mr.material);
                }
            }
        }
    }
}
