/*
 * Flickers a sprite by rescaling it, each frame while time runs, to a random size near a base that
 * SetSize sets; SetColor tints it.
 */
using UnityEngine;

public class FlareFX : MonoBehaviour {

	const float WOBBLE_MULTI = 0.06f;

    SpriteRenderer m_Sprite;
    Transform m_MyTransform;

	float m_BaseSize = 1f;

	void Awake() {
		m_Sprite = GetComponent<SpriteRenderer>();
		m_MyTransform = transform;
	}
	
	void Update() {
		if(Time.timeScale > 0f) {
			UpdateSize();
		}
	}
	
	public void SetColor(Color col) {
		if(m_Sprite) {
			m_Sprite.color = col;
		}
	}
	
	public void SetSize(float size) {
		m_BaseSize = size;
		UpdateSize();
	}
	
	void UpdateSize() {
		// A base of 2 gives s between 1.88 and 2.12; z stays 1.
		float s = Random.Range(m_BaseSize * (1f-WOBBLE_MULTI), m_BaseSize * (1f+WOBBLE_MULTI));
		m_MyTransform.localScale = new Vector3(s, s, 1f);
	}
	
}
