/*
 * Line-renderer beam weapon built on WeaponController, which supplies the parent and target
 * positions and the lifetime countdown. A negative lifetime makes an instant beam that deals its
 * full damage once in Start. A positive lifetime deals m_DPS over that time and pushes the
 * target's Rigidbody in FixedUpdate. When the lifetime ends or either end is lost, the beam and
 * its optional flares fade over FADE_TIME and the object is destroyed.
 */
using UnityEngine;

// Draws a beam between parent and target
[RequireComponent(typeof(LineRenderer))]
public class WeaponBeamController : WeaponController
{
    protected const float FADE_TIME = 0.5f;

    public float m_FlareSize = 0.0f;
    public AudioManager.ManagedSFX m_SFXType = AudioManager.ManagedSFX.None;
    public float m_PhysicsForce = 5.0f;
    public Color m_FlareColor = Color.white;

    protected LineRenderer m_LineRenderer;
    protected float m_FadeTimer = FADE_TIME;

    FlareFX m_FlareParent;
    FlareFX m_FlareTarget;

    public override void Start()
    {
        base.Start();

        // With a size of zero both flares stay null, and the later updates skip them.
        if(m_FlareSize > 0.0f)
        {
            m_FlareParent = FXManager.SpawnFlareFX(transform);
            m_FlareTarget = FXManager.SpawnFlareFX(transform);
            m_FlareParent.SetColor(m_FlareColor);
            m_FlareParent.SetSize(m_FlareSize);
            m_FlareTarget.SetColor(m_FlareColor);
            m_FlareTarget.SetSize(m_FlareSize);
        }

        m_LineRenderer = GetComponent<LineRenderer>();

        UpdateBeamPositions();

        // This beam has instantly expired, just apply damage once without DPS
        if (m_LifeTime < 0.0f)
        {
            ApplyDamage(m_Damage);
        }

        AudioManager.PlayManagedSFX(m_SFXType);
    }

    public override void Update()
    {
        if (m_Target == null || m_Parent == null)
        {
            m_LifeTime = -1.0f;
        }

        float timeElapsed = 0.0f;

        // This is a persistant, damage over time beam
        if(m_LifeTime > 0.0f)
        {
            timeElapsed = Time.deltaTime;
            // The damage step is clamped to the remaining lifetime, so total damage equals
            // m_Damage: with 0.01 s left and a 0.016 s frame, only 0.01 s of DPS is applied.
            if(m_LifeTime < Time.deltaTime)
            {
                timeElapsed = m_LifeTime;
            }
        }

        // This runs after the elapsed time is taken, because it decrements the lifetime and may
        // reset it to -1.
        base.Update();

        UpdateBeamPositions();

        //Do Damage
        if (timeElapsed > 0.0f && m_DPS > 0.0f)
        {
            ApplyDamage(timeElapsed * m_DPS);
        }

        //Fade Out
        if (m_LifeTime == -1.0f)
        {
            // Alpha falls linearly from 1 to 0 over FADE_TIME; with 0.25 s left the beam is at
            // half opacity.
            m_FadeTimer -= Time.deltaTime;
            if (m_FadeTimer > 0.0f)
            {
                Color col = Color.white;
                col.a = m_FadeTimer / FADE_TIME;
                m_LineRenderer.SetColors(col, col);

                if(m_FlareParent && m_FlareTarget)
                {
                    Color flareColor = new Color(m_FlareColor.r, m_FlareColor.g, m_FlareColor.b, m_FlareColor.a * col.a);
                    m_FlareParent.SetColor(flareColor);
                    m_FlareTarget.SetColor(flareColor);                    
                }
            }
            else
            {
                // The beam is destroyed outright rather than returned to a pool.
                Object.Destroy(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        // The push lasts only while the lifetime is positive. It acts along the beam from parent
        // to target on each physics step, with the default force mode.
        if(m_PhysicsForce > 0.0f && m_LifeTime > 0.0f && m_Target)
        {
            Rigidbody rb = m_Target.GetComponent<Rigidbody>();
            if(rb)
            {
                Vector3 dir = m_TargetPos - m_ParentPos;
                rb.AddForceAtPosition(dir.normalized * m_PhysicsForce, m_TargetPos);
            }
        }
    }

    protected void UpdateBeamPositions()
    {
        m_LineRenderer.SetPosition(0, m_ParentPos);
        m_LineRenderer.SetPosition(1, m_TargetPos);

        if(m_FlareParent)
        {
            m_FlareParent.transform.position = m_ParentPos;
        }

        if (m_FlareTarget)
        {
            m_FlareTarget.transform.position = m_TargetPos;
        }
    }

    protected void ApplyDamage(float Damage)
    {
        if(m_DamageRange > 0)
        {
            Utils.ApplyDamageToTargetsInArea(m_TargetPos, m_DamageRange, Damage, LayerMask.GetMask(m_DamageRangeLayers), true);
        }
        else
        {
            Utils.ApplyDamageToTarget(m_Target, Damage);
        }
    }
}
