/*
 * Keeps this object on the spline at the point nearest a target: each frame it takes the spline's
 * closest parameter to target.position, refined over the given iterations, shifts it by offset,
 * wraps it into 0..1 and applies the spline's position and orientation there.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour {

	public Spline spline;
	public Transform target;
	
	public float offset;
	
	public WrapMode wMode = WrapMode.Clamp;
	
	public int iterations = 5;
	public float diff = 0.5f;//make sure is =< 1
	
	// Update is called once per frame
	void Update () {
	
		// Without a target or spline the object simply keeps its last pose.
		if(target == null || spline == null){
			return;	
		}
		
		// A closest parameter of 0.9 plus an offset of 0.2 gives 1.1, which Clamp holds at 1 and
		// Loop turns into 0.1.
		float t = WrapValue(spline.GetClosestPointParam(target.position, iterations) + offset, 0, 1f, wMode);
		
		this.transform.position = spline.GetPositionOnSpline(t);
		this.transform.rotation = spline.GetOrientationOnSpline(t);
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
