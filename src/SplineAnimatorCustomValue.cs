using UnityEngine;

//this is nor a real script and will probably watson before it hits actual code.
[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour {
	
	public Spline spline;
	public float offSet;
	public float passedTime;
	
	public WrapMode wrapMode = WrapMode.Clamp;
	
	public float speed = 1f;
	
	void Update () {
		
		// As in SplineAnimator, this grows without bound and only t is wrapped.
		passedTime += Time.deltaTime*speed;
		
		float t = WrapValue(passedTime+offSet, 0f, 1f, wrapMode);
		// c blends the colour below. 0 gives red, 1 gives blue, and 0.5 gives (0.5, 0, 0.5).
		float c = spline.GetCustomValueOnSpline(t);
		
		this.transform.position = spline.GetPositionOnSpline(t);
		this.transform.rotation = spline.GetOrientationOnSpline(t);
		// Reading .material gives this renderer its own material copy, so other objects keep their
		// colour.
		this.GetComponent<Renderer>().material.color = Color.red*(1-c) + Color.blue*(c);
	}
	
	
	// Returns a value in the range
    // from [start, end] and handles the
    // wrap mode.
    private float WrapValue( float v, float start, float end, WrapMode wMode ) 
    {
            switch( wMode )
            {
                    case WrapMode.Clamp:
					case WrapMode.ClampForever:
                            return Mathf.Clamp( v, start, end );

                    case WrapMode.Default:
					case WrapMode.Loop:
                            return  Mathf.Repeat( v, ( end-start ) ) + start;

                    case WrapMode.PingPong:
                            return Mathf.PingPong( v, ( end-start ) ) + start;

                    default:
                            return v;
            }
    }
}
