using UnityEngine;

public class MuzzleFlashFX : MonoBehaviour {
	
	const float MUZZLE_FLASH_TIME = 0.1f;

	float m_Timer = 0f;

	GameObject m_ManualParent = null;
	Vector3 m_ManualParentOffset = Vector3.zero;
	
	void OnEnable() {
		// Pooled objects are reused, so the timer must restart on every spawn.
		m_Timer = 0f;
		
	}
	
	
	// Update
	void Update() {
		
		// Calling SetManualParent makes this muzzle flash follow that object at the given offset
		if(m_ManualParent != null) {
			// The offset is in the parent's local space, so it turns and scales with the parent.
			transform.position = m_ManualParent.transform.TransformPoint(m_ManualParentOffset);
		}
		
		// Despawn
		m_Timer += Time.deltaTime;
		if(m_Timer >= MUZZLE_FLASH_TIME) {
			ObjectPoolManager.DespawnObject(gameObject);
		}
	}

	public void SetManualParent(GameObject manualParent, Vector3 offset) {
		m_ManualParent = manualParent;
		m_ManualParentOffset = offset;
	}

}
