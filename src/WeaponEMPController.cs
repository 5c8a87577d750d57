/*
 * Expanding EMP shockwave whose radius grows linearly from zero to the EMP range over the EMP
 * lifetime. Each frame it stuns the enemy and small enemy layers within the current radius, and
 * FixedUpdate applies EMP force over the same growing radius. The mesh wobbles and spins as it
 * grows, while its distortion and alpha fade toward zero. Once the lifetime ends it hides the
 * mesh, stops particle emission and destroys itself when no particles remain.
 */
using UnityEngine;

public class WeaponEMPController : MonoBehaviour
{
    protected const float SCALE_MOD_SPEED = 6.0f;
    protected const float SCALE_MOD_MAGNITUDE = 0.025f;
    protected const float ROTATE_SPEED = 12.0f;

    public ParticleSystem m_ParticleSystem;

    protected float m_LifeTime = 0.0f;
    protected Camera m_EMPCamera;
    protected MeshRenderer m_MeshRenderer;
    protected int m_LayerMask;
    protected int distortionID;
    protected int colourID;

    ParticleSystem.EmissionModule m_Emission;

    // Use this for initialization
    void Awake()
    {
        m_MeshRenderer = GetComponentInChildren<MeshRenderer>();

        distortionID = Shader.PropertyToID("_BumpAmt");
        colourID = Shader.PropertyToID("_MainColour");

        m_LayerMask = LayerMask.GetMask("Enemy", "SmallEnemy");

        // Needs a main camera carrying GameCameraController when this object wakes.
        m_EMPCamera = Camera.main.GetComponent<GameCameraController>().m_EMPCamera;

        if(m_ParticleSystem)
        {
            m_Emission = m_ParticleSystem.emission;
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_LifeTime += Time.deltaTime;
        if (m_LifeTime >= GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME)
        {
            // Waiting for particleCount to reach zero lets particles already emitted finish before
            // the object is destroyed.
            m_MeshRenderer.enabled = false;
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

        float distMagnitude = GlobalDefines.STRUCTURE_SPACE_STATION_EMP_RANGE * (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME);
        float scale = distMagnitude * 2.0f;

        // The sine wobble stretches x and squeezes y by up to SCALE_MOD_MAGNITUDE, so at a peak x
        // is 1.025 and y is 0.975 of the base scale.
        float scaleMod = (Mathf.Sin(m_LifeTime * SCALE_MOD_SPEED) * SCALE_MOD_MAGNITUDE);
        transform.localScale = new Vector3(scale * (1 + scaleMod), scale * (1 - scaleMod), scale);
        transform.Rotate(0, 0, Time.deltaTime * ROTATE_SPEED);

        // Distortion falls from 100 to 0 over the lifetime; halfway through it is 50 and alpha is
        // 0.5.
        m_MeshRenderer.material.SetFloat(distortionID, (1.0f - (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME)) * 100.0f);
        m_MeshRenderer.material.SetColor(colourID, new Color(1, 1, 1, (1.0f - (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME))));

        Utils.ApplyEMPToTargetsInArea(transform.position, distMagnitude, GlobalDefines.STRUCTURE_SPACE_STATION_EMP_STUN_TIME, m_LayerMask);
    }

    void FixedUpdate()
    {
        if (m_LifeTime < GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME)
        {
            Utils.ApplyEMPPhysicsForceToTargetsInArea(transform.position, GlobalDefines.STRUCTURE_SPACE_STATION_EMP_RANGE * (m_LifeTime / GlobalDefines.STRUCTURE_SPACE_STATION_EMP_LIFETIME), GlobalDefines.PHYSICS_EMP_FORCE, m_LayerMask);
        }
    }

    void OnDestroy()
    {
        // The material copy that Update made goes with the EMP.
        Destroy(m_MeshRenderer.material);
    }
}
