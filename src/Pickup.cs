/*
 * Makes a collectible bob up and down along z around its spawn point. When collected, a SpaceGem
 * pickup adds one gem to the player and to the persistent data, hides its linked FX object, plays
 * the pickup sound and destroys itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public enum Type
    {
        SpaceGem
    }

    public Type m_Type;

    protected const float BOB_HEIGHT = 1.5f;
    protected const float BOB_SPEED = 2.5f;

    protected Vector3 m_StartPos;
    protected float m_BobTimer;
    protected GameObject m_ExternalFXObj;

    // Use this for initialization
    void Start()
    {
        m_StartPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        m_BobTimer += Time.deltaTime * BOB_SPEED;
        // Sine offset of ±1.5 on z, with one full cycle about every 2.5 seconds (2π / 2.5).
        transform.position = new Vector3(m_StartPos.x, m_StartPos.y, m_StartPos.z + Mathf.Sin(m_BobTimer) * BOB_HEIGHT);
    }

    public void Collect()
    {
        if (m_Type == Type.SpaceGem)
        {
            PlayerManager.GemsCollected(1);
            PersistentDataManager.GetData().SpaceGemsAdd(1);
        }

        if (m_ExternalFXObj)
            m_ExternalFXObj.SetActive(false);

        AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.GemPickup);
        Destroy(gameObject);
    }

    public void SetExternalFXObject(GameObject obj)
    {
        m_ExternalFXObj = obj;
    }
}
