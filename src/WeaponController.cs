/*
 * Shared base for the projectile and beam weapons. It holds damage and lifetime, plus a parent and
 * a target whose world positions it refreshes each frame. The setters configure a weapon before
 * Start, which derives damage per second and reports pending damage to a single target's Health.
 * Update drops references to objects that are inactive or dying, so their last known positions
 * stay in place, and counts the lifetime down to the -1 marker.
 */
using UnityEngine;

public class WeaponController : ObjectController
{
    public float m_DamageRange = 0.0f;
    public string[] m_DamageRangeLayers = { "Enemy", "SmallEnemy" };

    protected float m_Damage = 1.0f;
    protected float m_LifeTime = -1.0f;
    protected GameObject m_Target;
    protected Vector3 m_TargetPos;
    protected Vector3 m_TargetPosOffset;
    protected GameObject m_Parent;
    protected Vector3 m_ParentPos;
    protected Vector3 m_ParentLocalOffset;

    protected float m_DPS;

    public override void Start()
    {
        base.Start();

        if(m_LifeTime > 0.0f)
        {
            // Damage is spread evenly over the lifetime: 10 damage over 2 s gives 5 per second.
            m_DPS = m_Damage / m_LifeTime;
        }

        UpdateParentPos();
        UpdateTargetPos();

        // Only single-target weapons report incoming damage; area weapons skip it.
        if(m_DamageRange == 0.0f && m_Target != null)
        {
            Health health = m_Target.GetComponent<Health>();
            if(health)
            {
                health.AddIncomingDamage(m_Damage);
            }
        }
    }

    public override void Update()
    {
        base.Update();

        CheckForObjectValidity(ref m_Parent);
        CheckForObjectValidity(ref m_Target);

        // When a reference was cleared above, these keep the previous position, so weapons still
        // travel to the last place the target was.
        UpdateParentPos();
        UpdateTargetPos();

        if (m_LifeTime > 0.0f)
        {
            m_LifeTime -= Time.deltaTime;
            if (m_LifeTime <= 0.0f)
            {
                // -1 is the expired marker that subclasses test for exactly.
                m_LifeTime = -1.0f;
            }
        }
    }
    

    public void SetDamage(float damage)
    {
        m_Damage = damage;
    }

    public void SetDamageRange(float range)
    {
        m_DamageRange = range;
    }

    public void SetDamageRangeLayers(string[] layers)
    {
        m_DamageRangeLayers = layers;
    }

    public void SetLifetime(float lifetime)
    {
        m_LifeTime = lifetime;
    }

    public void SetTarget(GameObject target)
    {
        if (m_Target != target)
        {
            m_Target = target;

            if (m_Target)
            {
                // Without a collider the random offset spans ±1 on each axis; with one, it scales
                // with half the collider's x size.
                float tgtMagnitude = 1.0f;
                Collider col = m_Target.GetComponent<Collider>();
                if (col)
                {
                    tgtMagnitude = col.bounds.size.x / 2.0f * GlobalDefines.WEAPON_TARGET_VISUAL_OFFSET_BOUNDS_MULTI;    // Only keep it within 60% of the object's half size
                }
                // The offset is rolled only when the target changes, so setting the same target
                // again keeps the same hit point.
                m_TargetPosOffset.Set(Random.Range(-tgtMagnitude, tgtMagnitude), Random.Range(-tgtMagnitude, tgtMagnitude), Random.Range(-tgtMagnitude, tgtMagnitude));
            }
        }
        UpdateTargetPos();
    }

    public void SetParent(GameObject parent, Vector3 parentLocalOffset)
    {
        m_Parent = parent;
        m_ParentLocalOffset = parentLocalOffset;
        UpdateParentPos();
    }

    protected void UpdateTargetPos()
    {
        if (m_Target)
        {
            m_TargetPos = m_Target.transform.position + m_TargetPosOffset;
        }
    }

    protected void UpdateParentPos()
    {
        if (m_Parent)
        {
            // TransformPoint makes the offset follow the parent's rotation and scale as well as
            // its position.
            m_ParentPos = m_Parent.transform.TransformPoint(m_ParentLocalOffset);
        }
    }


    void CheckForObjectValidity(ref GameObject obj)
    {
        if(obj != null)
        {
            if(!obj.activeSelf)
            {
                obj = null;
            }
            else
            {
                DeathSequence deathSequence = obj.GetComponent<DeathSequence>();
                if(deathSequence && deathSequence.IsDeathSequenceActive())
                {
                    obj = null;
                }
            }
        }
    }
}
