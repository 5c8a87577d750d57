/*
 * Whenever the object is enabled, this plays an explosion sound and restarts every particle system
 * on it and its children. It despawns itself once the first system found stops playing.
 */
using UnityEngine;

public class ExplosionFX : MonoBehaviour {

    public bool m_LargeExplosionSFX;

    private ParticleSystem[] m_PS;

    void Awake()
    {
        m_PS = GetComponentsInChildren<ParticleSystem>();
    }

	void OnEnable()
    {
        AudioManager.PlayManagedSFX(m_LargeExplosionSFX ? AudioManager.ManagedSFX.ExplosionLarge1 : AudioManager.ManagedSFX.ExplosionSmall1);

        //start the particles
        foreach(ParticleSystem ps in m_PS)
        {
            // Clear drops particles left over from an earlier use.
            ps.Clear();
            ps.Play();
        }
	}
    
	void Update()
    {
        if(!m_PS[0].isPlaying)
        {
            ObjectPoolManager.DespawnObject(gameObject);
        }
	}
}
