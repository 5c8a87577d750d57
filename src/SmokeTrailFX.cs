/*
 * A smoke trail follows a parent transform at an offset. Once the parent is gone or was never set,
 * it stops emitting and despawns after its last particle disappears.
 */
using UnityEngine;

public class SmokeTrailFX : MonoBehaviour {


    private Transform m_Parent;
    private Vector3 m_ParentOffset;
    private ParticleSystem m_PS;
    private ParticleSystem.EmissionModule m_Emission;
    private Transform m_MyTransform;

    void Awake()
    {
        m_MyTransform = transform;
        m_PS = GetComponent<ParticleSystem>();
        m_Emission = m_PS.emission;
    }

	void OnEnable()
    {
        m_Emission.enabled = true;
	}

    void Update ()
    {
        UpdateParentPos();

        // A destroyed parent also compares equal to null, so the trail fades out instead of
        // vanishing at once.
        if (m_Parent == null)
        {
            if (m_Emission.enabled)
            {
                m_Emission.enabled = false;
            }
            if (m_PS.particleCount == 0)
            {
                ObjectPoolManager.DespawnObject(gameObject);
            }
        }
    }

    public void SetParent(GameObject parent, Vector3 offset)
    {
        m_Parent = parent.transform;
        m_ParentOffset = offset;
        UpdateParentPos();
    }

    private void UpdateParentPos()
    {
        if (m_Parent != null)
        {
            // TransformPoint treats the offset as local to the parent, so the trail rotates and
            // scales with it.
            m_MyTransform.position = m_Parent.TransformPoint(m_ParentOffset);
        }
    }

}
