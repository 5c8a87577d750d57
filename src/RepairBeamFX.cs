using UnityEngine;

public class RepairBeamFX : MonoBehaviour {


    protected LineRenderer m_LineRenderer;
    protected GameObject m_ObjectStart;
    protected GameObject m_ObjectEnd;


    void Start ()
    {
        m_LineRenderer = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update ()
    {

        //do basic point renderer if we have both an object to display from and to
        if(m_LineRenderer)
        {
            // Unity's bool test is false for unset or destroyed objects, so the beam hides once
            // either end is gone.
            if (m_ObjectStart && m_ObjectEnd)
            {
                m_LineRenderer.enabled = true;
                // Points 0 and 1 require a LineRenderer with at least two positions.
                m_LineRenderer.SetPosition(0, m_ObjectStart.transform.position);
                m_LineRenderer.SetPosition(1, m_ObjectEnd.transform.position);
            }
            else
            {
                m_LineRenderer.enabled = false;
            }
        }
    }

    public void SetStartObject(GameObject startObj)
    {
        m_ObjectStart = startObj;
    }

    public void SetEndObject(GameObject endObj)
    {
        m_ObjectEnd = endObj;
    }
}
