/*
 * Pulls the rigidbody toward its nearest spline point with an inverse-square force, replacing the
 * built-in gravity that Start turns off.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour {

	public Spline spline;
	public float gravityConstant = 9.81f;
	public int iterations  = 5;
	
	 void Start() {
         GetComponent<Rigidbody>().useGravity = false;
     }
	 
	 void FixedUpdate() {
		if(GetComponent<Rigidbody>() == null || spline == null)
		{
			return;	
		}
		
		Vector3 pos = spline.GetPositionOnSpline( spline.GetClosestPointParam(GetComponent<Rigidbody>().position, iterations));

		Vector3 dir =  pos - GetComponent<Rigidbody>().position;

		// dir times its length to the power -3 has magnitude 1/distance², so at distance 2 with
		// mass 1 the pull is 9.81/4.
		Vector3 grav = dir * Mathf.Pow(dir.magnitude, -3f) * gravityConstant * GetComponent<Rigidbody>().mass;
		
		GetComponent<Rigidbody>().AddForce( grav );
     }
}
