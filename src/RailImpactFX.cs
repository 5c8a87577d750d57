/*
 * Drives a pooled particle burst: on enable it emits and drifts along the SetDir direction,
 * slowing linearly over 0.6 seconds, then stops emitting and returns itself to the pool once no
 * particles remain.
 */
using UnityEngine;

public class RailImpactFX : MonoBehaviour {
	const float VEL = 10f;
	const float LIFETIME = 0.6f;

    Vector3 m_Dir;
    float m_LifeTime;
    ParticleSystem m_PS;
    ParticleSystem.EmissionModule m_Emission;
    Transform m_MyTransform;

    void Awake() {
        m_PS = GetComponent<ParticleSystem>();
        m_Emission = m_PS.emission;
        m_MyTransform = transform;
    }

    void OnEnable() {
        if (!m_Emission.enabled) {
            m_Emission.enabled = true;
        }
        m_LifeTime = LIFETIME;
    }

    void Update() {
        if (m_LifeTime > 0f) {
            m_LifeTime -= Time.deltaTime;
            if (m_LifeTime <= 0f) {
                if (m_Emission.enabled) {
                    m_Emission.enabled = false;
                }
            } else {
                // Speed falls with remaining life: halfway through, a unit direction moves 5 units
                // per second.
                Vector3 move = m_Dir * (m_LifeTime / LIFETIME);
                m_MyTransform.position += move * Time.deltaTime;
            }
        } else {
            if (m_PS.particleCount == 0) {
                ObjectPoolManager.DespawnObject(gameObject);
            }
        }
    }

    /// <summary>
    /// m_Dir is not reset in OnEnable, so a reused object keeps its last direction until this is
    /// called.
    /// </summary>
    public void SetDir(Vector3 dir) {
        m_Dir = dir * VEL;
    }
}
