using UnityEngine;
using System.Collections;

public class InvincibilityFX : MonoBehaviour {

	// Scale animation controls
	const float SCALE_TIME = 0.4f;
	protected const float SCALE_MOD_SPEED = 3f;
	protected const float SCALE_MOD_MAGNITUDE = 0.06f;
	float m_ScaleCurrent = 0f;
	Coroutine m_ScaleCoroutine = null;

	// Bubble properties, this is the size of the parent entity's colliders size * 1.1
	float m_Scale = 6f;

	// Init
	void Start() {
		
		// Update scale
		if(transform.parent) {
			Collider col = transform.parent.GetComponent<Collider>();
			if(col) {
				// Uses the parent collider's world-space height, so a collider 2 units tall gives
				// a bubble scale of 2.2.
				m_Scale = col.bounds.size.y * 1.1f;
			}
		}

		// Start with zero scale, animate to full scale
		transform.localScale = Vector3.zero;
		m_ScaleCoroutine = StartCoroutine(ScaleCoroutine(m_Scale, SCALE_TIME));
	}

	// Update
	void Update() {
		UpdateScale();
	}

	// Destroy (external entry point)
	public void Destroy() {

		// Stop any running scale animation
		if(m_ScaleCoroutine != null) {
			// Stopping the grow animation first keeps two coroutines from writing m_ScaleCurrent
			// at once.
			StopCoroutine(m_ScaleCoroutine);
			m_ScaleCoroutine = null;
		}

		// Animate from current scale to zero scale
		m_ScaleCoroutine = StartCoroutine(ScaleCoroutine(0f, SCALE_TIME, true));
	}

	// Update scale vector - careful if you break scale
	void UpdateScale() {
		transform.localScale = new Vector3(m_ScaleCurrent*1f, m_ScaleCurrent*1f, m_ScaleCurrent);
	}

	// Scale Animation Coroutine
	IEnumerator ScaleCoroutine(float targetScale, float time, bool destroy = false) {
		// Starting from the current scale lets a shrink begun mid-grow continue without a jump.
		float startScale = m_ScaleCurrent;
		float endScale = targetScale;
		float t = 0f;
		while(t <= time) {
			t += Time.deltaTime;
			m_ScaleCurrent = Mathf.Lerp(startScale, endScale, t / time);
			UpdateScale();
			yield return null;
		}
		// Snap to the exact target after the loop, whatever the last frame's step was.
		m_ScaleCurrent = endScale;
		UpdateScale();
		m_ScaleCoroutine = null;

		// Finished animation, destroy ourselves
		if(destroy) {
			Destroy(gameObject);
		}
	}

}
