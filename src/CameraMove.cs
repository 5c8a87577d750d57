/*
 * One scripted camera move, keyed by campaign, level and ID, aimed at either a named object or a
 * fixed position, with a zoom.
 */
using UnityEngine;

public class CameraMove
{
	public int m_Campaign = 1;

	public int m_Level = 1;

	public int m_ID;

	public Vector3 m_TargetPosition = Vector3.zero;

	/// <summary>
	/// Left null by the position constructor; CameraMoveData tests it for null to pick the kind of
	/// target.
	/// </summary>
	public string m_TargetObjectName;

	public float m_TargetZoom = 1f;

	public CameraMove(int campaign, int level, int id, string targetObjectName, float zoom)
	{
		m_Campaign = campaign;
		m_Level = level;
		m_ID = id;
		m_TargetObjectName = targetObjectName;
		m_TargetZoom = zoom;
	}

	public CameraMove(int campaign, int level, int id, Vector3 targetPosition, float zoom)
	{
		m_Campaign = campaign;
		m_Level = level;
		m_ID = id;
		m_TargetPosition = targetPosition;
		m_TargetZoom = zoom;
	}
}
