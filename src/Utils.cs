using System;
using UnityEngine;

public static class Utils
{
    private static GUIStyle _staticRectStyle;
    private static Texture2D _staticRectTexture = null;

    public static long SystemGetTimeStampTicks()
    {
        return DateTime.Now.Ticks;
    }

    public static long SystemGetTimeTicksForOneDay()
    {
        return TimeSpan.TicksPerDay;
    }

    public static int SystemGetTimeSecondsForOneDay()
    {
        return 86400;
    }

    public static float SystemGetTimeHoursFromTicks(long ticks)
    {
        return (float) (ticks / (double) TimeSpan.TicksPerHour);
    }

    public static float SystemGetTimeTicksToSeconds(long ticks)
    {
        return (float) (ticks / (double) TimeSpan.TicksPerSecond);
    }

    //Convert 3D world positions into UI Canvas coords
    public static Vector2 WorldPosToUIPos(Vector3 worldPos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        return new Vector2(screenPos.x, Screen.height - screenPos.y);
    }

    public static Vector3 ScreenPosToWorldPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        Plane plane = new Plane(Vector3.back, Vector3.zero);
        float distance = 0f;
        if (plane.Raycast(ray, out distance))
        {
            return ray.GetPoint(distance);
        }
        return Vector3.zero;
    }

    //Line intersection helper functions

    //Determine if the specified point is contained
    //within the box defined by the line segment
    //sharing its first and second coordinates.
    public static bool IsPointInLineBox(Vector2 point, 
                                        Vector2 lineStart,
                                        Vector2 lineEnd)
    {
        float minX = Mathf.Min(lineStart.x, lineEnd.x) - 0.01f;
        float maxX = Mathf.Max(lineStart.x, lineEnd.x) + 0.01f;
        float minY = Mathf.Min(lineStart.y, lineEnd.y) - 0.01f;
        float maxY = Mathf.Max(lineStart.y, lineEnd.y) + 0.01f;

        return !(point.x < minX || point.x > maxX ||
                 point.y < minY || point.y > maxY);
    }
    
    //Determine if the lines intersect.  If they do, set
    //the out parameter p to the point of intersection
    //and return true.  If they do not, the return false.
    public static bool DoLinesIntersect(Vector2 line1Start, Vector2 line1End,
                                        Vector2 line2Start, Vector2 line2End,
                                        out Vector2 intersection)
    {
        float A1 = line1End.y - line1Start.y;
        float B1 = line1Start.x - line1End.x;
        float C1 = A1 * line1Start.x + B1 * line1Start.y;

        float A2 = line2End.y - line2Start.y;
        float B2 = line2Start.x - line2End.x;
        float C2 = A2 * line2Start.x + B2 * line2Start.y;

        float det = A1*B2 - A2*B1;
        if (det == 0)
        {
            intersection = Vector2.zero;
            return false;
        }

        Vector2 p;
        p.x = (B2*C1 - B1*C2) / det;
        p.y = (A1*C2 - A2*C1) / det;

        if (IsPointInLineBox(p, line1Start, line1End) && 
            IsPointInLineBox(p, line2Start, line2End))
        {
            intersection = p;
            return true;
        }

        intersection = Vector2.zero;
        return false;
    }

    public static float GetXYDistSquared(Vector3 v1, Vector3 v2)
    {
        return new Vector2(v2.x - v1.x, v2.y - v1.y).sqrMagnitude;
    }

    //Takes into account monsters, buildings etc entity components
    public static void ApplyDamageToTarget(GameObject target, float damage)
    {
        if (target)
        {
            Health h = target.GetComponent<Health>();
            if (h)
            {
                h.ChangeHealth(-damage);
            }
            else
            {
                ObjectController c = target.GetComponent<ObjectController>();
                if (c != null)
                {
                    c.Kill();
                }
                else if (target.GetComponent<DeathSequence>() == null) 
                {
                    GameObject.Destroy(target);
                }

            }
        }
    }

    public static void ApplyDamageToTargetsInArea(Vector3 pos, float range, float damage, int layerMask, bool applyForce = true)
    {
        float forceRange = range * GlobalDefines.PHYSICS_EXPLOSION_RANGE_MULTI;
        Collider[] hitColliders = Physics.OverlapSphere(pos, range, layerMask);
        foreach (Collider collider in hitColliders)
        {
            Utils.ApplyDamageToTarget(collider.gameObject, damage);
        }

        Rigidbody rb;
        if (applyForce)
        {
            hitColliders = Physics.OverlapSphere(pos, forceRange, layerMask);
            foreach (Collider collider in hitColliders)
            {
                rb = collider.GetComponent<Rigidbody>();
                if (rb)
                {
                    rb.AddExplosionForce(GlobalDefines.PHYSICS_EXPLOSION_FORCE, pos, forceRange, 0f, ForceMode.Impulse); //Applies force to only rigidbodies
                }
            }
        }
    }

    public static void ApplyEMPToTarget(GameObject target, float empTime)
    {
        if (target)
        {
            ObjectController c = target.GetComponent<ObjectController>();
            if (c != null)
            {
                c.EMP(empTime);
            }
        }
    }

    public static void ApplyEMPToTargetsInArea(Vector3 pos, float range, float empTime, int layerMask)
    {
        Collider[] hitColliders = Physics.OverlapSphere(pos, range, layerMask);
        foreach (Collider collider in hitColliders)
        {
            Utils.ApplyEMPToTarget(collider.gameObject, empTime);
        }
    }

    public static void ApplyEMPPhysicsForceToTargetsInArea(Vector3 pos, float range, float force, int layerMask)
    {
        Collider[] hitColliders = Physics.OverlapSphere(pos, range, layerMask);

        Rigidbody rb;
        foreach (Collider collider in hitColliders)
        {
            rb = collider.GetComponent<Rigidbody>();
            if (rb)
            {
                rb.AddExplosionForce(force, pos, range); //Applies force to only rigidbodies
            }
        }        
    }

    //MultiComponents have a GroupID. The Multicomponent group is the set of PSs that share the same GroupID that are 
    //attached to a gameObject.
    public static MultiComponent GetMultiComponentWithGroupID(MultiComponent[] components, int groupID)
    {
        foreach (MultiComponent mc in components)
        {
            if (mc.m_GroupID == groupID)
            {
                return mc;
            }
        }
        return null;
    }

    public static void MultiComponentSetEnabled(MultiComponent[] components, bool bEnabled)
    {
        foreach (MultiComponent mc in components) 
        {
            if (mc != null) 
            {
                mc.enabled = bEnabled;
            }
        }
    }

    //Should avoid calling this and editing the FX object directly as it's recommended to not call SetActive on effects.
    public static void FXObjectSetActive(GameObject obj, bool bActive)
    {
        if (obj)
        {
            ParticleSystem ps = obj.GetComponent<ParticleSystem>();
            if (ps)
            {
                ParticleSystem.EmissionModule em = ps.emission;
                em.enabled = bActive;
            }
            else
            {
                obj.SetActive(bActive);
            }
        }
    }

    public static void UIDrawBox(Rect rect, Color color)
    {
        if (_staticRectTexture == null)
        {
            _staticRectTexture = new Texture2D(1, 1);
            _staticRectTexture.SetPixel(0, 0, Color.white);
            _staticRectTexture.Apply();
        }

        if (_staticRectStyle == null)
        {
            _staticRectStyle = new GUIStyle();
            _staticRectStyle.normal.background = _staticRectTexture;
        }

        GUI.color = color;
        GUI.Box(rect, GUIContent.none, _staticRectStyle);
    }

    //Coef should be from 0.0f to 1.0f
    public static void UIDrawBar(Vector2 pos, Vector2 size, Color bgColor, Color fgColor, float fillCoef)
    {
        if (fillCoef < 0.0f)
        {
            fillCoef = 0.0f;
        }
        if (fillCoef > 1.0f)
        {
            fillCoef = 1.0f;
        }

        if (fillCoef > 0.0f)
        {
            Rect fgRect = new Rect(pos.x - (size.x / 2), pos.y - (size.y / 2), size.x * fillCoef, size.y);
            UIDrawBox(fgRect, fgColor);
        }
        if (fillCoef < 1.0f)
        {
            Rect bgRect = new Rect(pos.x - (size.x / 2) + (size.x * fillCoef), pos.y - (size.y / 2), size.x * (1.0f - fillCoef), size.y);
            UIDrawBox(bgRect, bgColor);
        }
    }
    public static void UIDrawFullScreenOverlay(Color color)
    {
        Rect fsRect = new Rect(0f, 0f, Screen.width, Screen.height);
        UIDrawBox(fsRect, color);
    }

    /*
     * Purpose: Helper function to set text in a child of a root transform by name
     * Param: t is root transform, name is child name, text to set.
     * Example: UISetTextControl( ((Transform)ui), "score", text);
     */    
    public static void UISetTextControl(Transform rootTrans, string name, string text) 
    {
        Transform child = rootTrans.Find(name);
        if (child)
        {
            UnityEngine.UI.Text textObj = child.GetComponent<UnityEngine.UI.Text>();
            if (textObj)
            {
                textObj.text = text;
                return;
            }
        }
        Debug.Log("UISetTextControl failed setting " + name);
    }

    public static void ProfilerStartSample(string name)
    {
        if (GlobalDefines.DEBUG_DEEP_PROFILING) 
        {
#if UNITY_EDITOR
            UnityEngine.Profiling.Profiler.BeginSample(name);
#endif
        }
    }

    public static void ProfilerEndSample()
    {
        if (GlobalDefines.DEBUG_DEEP_PROFILING) 
        {
#if UNITY_EDITOR
            UnityEngine.Profiling.Profiler.EndSample();
#endif
        }
    }
}
