/*
 * Plays an object's destruction. StartSequence strips every other script from the object and its
 * children, untags it, frees its Rigidbody and picks a random off-centre push. Update then counts
 * m_Time down, and at zero it optionally shakes the camera, spawns a final explosion and destroys
 * the object. While the countdown runs, FixedUpdate pushes the body each physics step, and an
 * optional coroutine scatters smaller explosions within the collider's extent every
 * m_ExplosionsTime seconds.
 */
using UnityEngine;
using System.Collections;


public class DeathSequence : MonoBehaviour
{
    public float m_Time;

    public float m_ExplosionsTime;

    public bool m_SmokeTrail;

    public bool m_ScreenShake;

    private float m_SequenceTimer;

    private Rigidbody m_RB;

    private Vector3 m_ForcePos;

    private Vector3 m_ForceDir;

    private float m_Size;

    private Vector3 m_TrailOffset;


    #region Private

    private void Awake()
    {
        m_RB = GetComponent<Rigidbody>();
        // A positive time is kept so StartSequence always begins a countdown that
        // IsDeathSequenceActive reports; with 0.001 the object dies almost at once.
        if(m_Time <= 0)
        {
            m_Time = 0.001f;
        }

        Collider colObj = GetComponent<Collider>();
        if(colObj)
        {
            var boundsSize = colObj.bounds.size;
            // Half the smaller of width and height bounds the explosion offsets; bounds of 4 by 2
            // give offsets within ±1.
            m_Size = Mathf.Min(boundsSize.x, boundsSize.y) * 0.5f;
            m_TrailOffset = new Vector3(0, -boundsSize.y * 0.5f, 0);
        }
        else
        {
            m_Size = 1f;
            m_TrailOffset = Vector3.zero;
        }
    }


    private void Update()
    {
        if(IsDeathSequenceActive())
        {
            m_SequenceTimer -= Time.deltaTime;

            if(m_SequenceTimer <= 0)
            {
                if(m_ScreenShake)
                {
                    GameCameraController.StartCameraShake(GlobalDefines.CAMERA_SHAKE_ENEMY_DESTROY_DURATION, GlobalDefines.CAMERA_SHAKE_ENEMY_DESTROY_MAGNITUDE);
                }

                FXManager.SpawnExplosion(transform.position, 1.0f);
                Destroy(gameObject);
            }
        }
    }


    private void FixedUpdate()
    {
        // Before StartSequence both vectors are zero, so the added force is zero.
        if(m_Time > 0 && m_RB)
        {
            Vector3 forcePos = transform.TransformPoint(m_ForcePos);
            Vector3 forceDir = transform.TransformDirection(m_ForceDir) * 30f;

            m_RB.AddForceAtPosition(forceDir, forcePos);
        }
    }


    #endregion


    #region Public

    public void StartSequence()
    {
        ConvertToDeadObject();

        m_SequenceTimer = m_Time;

        AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.SpiralDeath1);

        if(m_ExplosionsTime > 0)
        {
            StartCoroutine(SpawnExplosions());
        }

        if(m_RB != null)
        {
            m_RB.constraints = RigidbodyConstraints.None;

            // A local point 0.5 to 0.8 units from the centre, with force aimed roughly back
            // through the centre plus jitter, so the body both moves and spins.
            m_ForcePos = Random.onUnitSphere * Random.Range(0.5f, 0.8f);
            m_ForceDir = -m_ForcePos;
            m_ForceDir.x += Random.Range(-0.1f, 0.1f);
            m_ForceDir.y += Random.Range(-0.1f, 0.1f);
            m_ForceDir.z += Random.Range(-0.1f, 0.1f);
            m_ForceDir.Normalize();
        }

        if(m_SmokeTrail)
        {
            GameObject smokeTrailObject = FXManager.SpawnSmokeTrailFX(transform.position);
            SmokeTrailFX smokeTrail = smokeTrailObject.GetComponent<SmokeTrailFX>();
            smokeTrail.SetParent(gameObject, m_TrailOffset);
        }
    }


    public bool IsDeathSequenceActive()
    {
        return m_SequenceTimer > 0;
    }


    void ConvertToDeadObject()
    {
        // Removes every other script on this object and its children so only this sequence keeps
        // running.
        MonoBehaviour[] mbArray = GetComponentsInChildren<MonoBehaviour>();
        foreach(var mb in mbArray)
        {
            if(mb != this)
            {
                Destroy(mb);
            }
        }

        transform.tag = "Untagged";
    }


    IEnumerator SpawnExplosions()
    {
        float explosionTimer = 0;
        while(m_SequenceTimer > 0)
        {
            // Starts at zero, so the first explosion spawns at once; adding the interval instead
            // of resetting keeps the average rate when a frame overshoots.
            explosionTimer -= Time.deltaTime;
            if(explosionTimer <= 0)
            {
                Vector3 pos = transform.position;
                pos.x += Random.Range(-m_Size, m_Size);
                pos.y += Random.Range(-m_Size, m_Size);

                FXManager.SpawnExplosion(pos, 0);

                explosionTimer += m_ExplosionsTime;
            }
            yield return null;
        }
    }
    #endregion
}
