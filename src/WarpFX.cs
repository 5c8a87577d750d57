/*
 * Returns itself to the pool after two seconds, shrinking linearly from twice its enable-time size
 * to zero on the way.
 */
using UnityEngine;

public class WarpFX : MonoBehaviour {
	
	protected const float WARP_FX_LIFETIME = 2f;
	protected const float WARP_FX_SIZE = 0.05f;
	
	protected float m_LifeTime = WARP_FX_LIFETIME;
	
	void OnEnable() {
		m_LifeTime = WARP_FX_LIFETIME;
		transform.localScale = new Vector3(WARP_FX_SIZE, WARP_FX_SIZE, WARP_FX_SIZE);
	}
	
	void Update() {
		m_LifeTime -= Time.deltaTime;
		if(m_LifeTime <= 0f) {
			ObjectPoolManager.DespawnObject(gameObject);
		} else {
			// With one second left, s is 0.05, the size set in OnEnable.
			float s = WARP_FX_SIZE * (m_LifeTime/WARP_FX_LIFETIME) * 2f;
			transform.localScale = new Vector3(s, s, s);
		}
	}
}
