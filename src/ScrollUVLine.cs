using UnityEngine;

public class ScrollUVLine : MonoBehaviour
{
    public float scrollSpeed = 0.5f;

    private LineRenderer rend;

    void Start ()
    {
        rend = gameObject.GetComponent<LineRenderer>();
    }

    void LateUpdate ()
    {
        float offset = Time.time * scrollSpeed;

        //note - we are ignoring the end UV coord of the line - which is fine, the line ends with no texture as all available space is being taken up (this is a bit pish, as in our instance all we want is a simple repeatable scroll on a rectangle object)
        rend.material.mainTextureOffset = new Vector2(rend.material.mainTextureOffset.y + offset, 0f);
    }
}
