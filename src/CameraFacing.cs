/*
 * Every frame, turns this object to point the same way as the main camera, using the camera's up
 * vector, so it stays billboarded to the view.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour 
{
	protected Transform m_CameraTransform;
	protected Transform m_MyTransform;

	
	private void Start () 
	{
		m_CameraTransform = Camera.main.transform;
		m_MyTransform = transform;
	}
	
	private void Update () 
	{
		m_MyTransform.LookAt(m_MyTransform.position + m_CameraTransform.rotation * -Vector3.back, m_CameraTransform.rotation * Vector3.up);
	}
}
