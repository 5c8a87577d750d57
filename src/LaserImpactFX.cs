/*
 * After each enable, this fades the sprite's alpha linearly from its starting value to zero over
 * m_Duration seconds, then despawns the object.
 */
using UnityEngine;

public class LaserImpactFX : MonoBehaviour {

    public float m_Duration;

    private SpriteRenderer m_Sprite;
    private float m_Lifetime;
    private Color m_StartColor;
	
    void Awake()
    {
        m_Sprite = GetComponent<SpriteRenderer>();
        m_StartColor = m_Sprite.color;
    }

    void OnEnable()
    {
        m_Lifetime = m_Duration;
        SetColor();
    }

	void Update ()
    {
        m_Lifetime -= Time.deltaTime;
        if (m_Lifetime <= 0f)
        {
            ObjectPoolManager.DespawnObject(gameObject);
        }
        else
        {
            SetColor();
        }
            
	}

    private void SetColor()
    {
        // Alpha scales by the fraction of time remaining: with m_Duration 0.5 and 0.25 left, a
        // starting alpha of 1 becomes 0.5.
        m_Sprite.color = new Color(m_StartColor.r, m_StartColor.g, m_StartColor.b, m_StartColor.a * (m_Lifetime / m_Duration));
    }
}
