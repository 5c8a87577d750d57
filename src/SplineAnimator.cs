/*
 * Moves this object along a spline over time: each frame Update advances passedTime by deltaTime
 * times speed, adds offSet, maps the sum into 0..1 with WrapValue according to wrapMode, and sets
 * the position and rotation from the spline at that parameter.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Regular Animator")]
public class SplineAnimator : MonoBehaviour {
	
	public Spline spline;
	public float offSet;
	public float passedTime;
	
	public WrapMode wrapMode = WrapMode.Clamp;
	
	public float speed = 1f;
	
	void Update () {
		
		passedTime += Time.deltaTime*speed;
		
		// With passedTime+offSet at 1.3, Clamp gives 1, Loop gives 0.3 and PingPong gives 0.7.
		float t = WrapValue(passedTime+offSet, 0f, 1f, wrapMode);
		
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
