/*
 * Moves a pooled projectile from its muzzle toward the target position kept by WeaponController,
 * deals damage on arrival, then returns it to ObjectPoolManager. Start resets per-shot state, and
 * InitReady calls Start again for every reuse from the pool after the first. Each Update lets the
 * base class refresh parent and target positions, ramps the speed, adds a fading launch velocity
 * from SetVelocity and steps with MoveTowards, so the projectile never overshoots. On arrival it
 * either damages an area or kicks and damages its single target, and it may wait hidden for
 * m_DespawnDelay seconds before despawning.
 */
using UnityEngine;


public class ProjectileController : WeaponController
{

    public enum ImpactType
    {
        None,
        Laser,
        Rail
    }

    protected const float ADDVEL_DAMP_TIME = 0.6f;

    public float m_Speed = 25.0f;
    public float m_Acceleration;
    public AudioManager.ManagedSFX m_SFXType = AudioManager.ManagedSFX.None;
    public ImpactType m_ImpactType = ImpactType.Laser;
    public float m_DespawnDelay;
    public GameObject[] m_DespawnDelayHideObjects;

    protected Vector3 m_AddVel;
    protected float m_AddVelDampTimer;

    protected float m_CurrentSpeed;
    protected float m_DespawnDelayTimer;

    protected bool m_FirstUse = true;

    public override void Start()
    {
        base.Start();

        AudioManager.PlayManagedSFX(m_SFXType);
        AudioSource audioSource = GetComponent<AudioSource>();
        if(audioSource)
        {
            audioSource.Play();
        }

        if (m_Acceleration > 0.0f)
        {
            // Accelerating projectiles launch at a quarter of full speed: with m_Speed 25 they
            // start at 6.25 and gain m_Acceleration per second until Update caps them at 25.
            m_CurrentSpeed = m_Speed / 4.0f;
        }
        else
        {
            m_CurrentSpeed = m_Speed;
        }

        GameObject flash = FXManager.SpawnMuzzleFlashFX(transform.position);
        flash.GetComponent<MuzzleFlashFX>().SetManualParent(m_Parent, m_ParentLocalOffset);

        // Re-shows the objects that an earlier impact with a despawn delay hid.
        ShowAllDespawnDelayObjects(true);
    }

    public override void Update()
    {

        // While it waits after impact the projectile neither moves nor runs base.Update; it only
        // counts down and then despawns.
        if(m_DespawnDelayTimer > 0.0f)
        {
            m_DespawnDelayTimer -= Time.deltaTime;
            if(m_DespawnDelayTimer <= 0.0f)
            {
                m_DespawnDelayTimer = 0.0f;
                ObjectPoolManager.DespawnObject(gameObject);
            }
            return;
        }

        base.Update();

        if (m_Acceleration > 0.0f && m_CurrentSpeed < m_Speed)
        {
            m_CurrentSpeed += Time.deltaTime * m_Acceleration;
            if(m_CurrentSpeed > m_Speed)
            {
                m_CurrentSpeed = m_Speed;
            }
        }

        Vector3 currentPos = transform.position;
        Vector3 lastPos = currentPos;

        if (m_AddVelDampTimer > 0.0f)
        {
            // The added velocity fades linearly to zero over ADDVEL_DAMP_TIME; with 0.3 s left it
            // contributes half of m_AddVel.
            Vector3 curAddVel = m_AddVel * (m_AddVelDampTimer / ADDVEL_DAMP_TIME);

            currentPos += curAddVel * Time.deltaTime;

            m_AddVelDampTimer -= Time.deltaTime;
        }

        currentPos = Vector3.MoveTowards(currentPos, m_TargetPos, m_CurrentSpeed * Time.deltaTime);

        transform.position = currentPos;

        Vector3 dir = currentPos - lastPos;

        if (dir.sqrMagnitude > 0.0f)
        {
            transform.rotation = Quaternion.LookRotation(dir, Vector3.right);
        }

        // MoveTowards returns m_TargetPos exactly once the target is within one step, so this
        // equality marks arrival.
        if (currentPos == m_TargetPos)
        {
            if (m_DamageRange > 0)
            {
                FXManager.SpawnExplosion(transform.position, m_DamageRange / 2);
                Utils.ApplyDamageToTargetsInArea(m_TargetPos, m_DamageRange, m_Damage, LayerMask.GetMask(m_DamageRangeLayers), true);
            }
            else
            {
                Vector3 dirNormalised = dir.normalized;

                if (m_Target)
                {
                    Rigidbody rb = m_Target.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        float kickMag = m_ImpactType == ImpactType.Rail ? GlobalDefines.PHYSICS_PROJECTILE_RAIL_FORCE : GlobalDefines.PHYSICS_PROJECTILE_FORCE;

                        rb.AddForceAtPosition(dirNormalised * kickMag, currentPos, ForceMode.Impulse);
                    }
                }

                if(m_Target != null)
                {
                    if(m_ImpactType == ImpactType.Laser)
                    {
                        FXManager.SpawnLaserImpactFX(currentPos);
                    }
                    else if(m_ImpactType == ImpactType.Rail)
                    {
                        FXManager.SpawnRailImpactFX(currentPos, dirNormalised);
                    }
                }

                Utils.ApplyDamageToTarget(m_Target, m_Damage);
            }
        
            // A positive delay hides the listed objects now and leaves the despawn to the
            // countdown at the top of Update.
            if(m_DespawnDelay > 0.0f)
            {
                m_DespawnDelayTimer = m_DespawnDelay;
                ShowAllDespawnDelayObjects(false);
            }
            else
            {
                ObjectPoolManager.DespawnObject(gameObject);
            }
            
        }
    }

    public void InitReady()
    {
        // Unity runs Start by itself on the first activation, so only later reuses from the pool
        // call it here.
        if (!m_FirstUse)
        {
            Start();
        }
        m_FirstUse = false;
    }

    public void SetVelocity(Vector3 vel)
    {
        m_AddVel = vel;
        m_AddVelDampTimer = ADDVEL_DAMP_TIME;
    }

    void ShowAllDespawnDelayObjects(bool bShow)
    {
        if(m_DespawnDelayHideObjects != null)
        {
            foreach(GameObject obj in m_DespawnDelayHideObjects)
            {
                if(obj != null)
                {
                    obj.SetActive(bShow);
                }
            }
        }
    }
}
