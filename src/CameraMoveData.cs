/*
 * Maps campaign dialogs to scripted camera moves and starts the matching one.
 * TriggerCameraMoveForDialog reads the selected campaign, level and game mode from the persistent
 * data. It scans the static table for an entry with the same campaign, level and dialog ID and
 * passes that entry to TriggerCameraMove. That method turns the target into a world position, by
 * scene lookup for named targets or directly for fixed ones, and starts the camera lerp with the
 * entry's zoom.
 */
using UnityEngine;

public static class CameraMoveData
{
	/// <summary>
	/// Searched in order, and only the first match is used, so a repeated campaign, level and ID
	/// triple would never fire. For example, campaign 1, level 4, dialog 3 moves to (5, 0, 0) at
	/// zoom 1.
	/// </summary>
	private static CameraMove[] m_CampaignCameraMoves = new CameraMove[]
	{
		new CameraMove(1, 0, 2, new Vector3(0, 0, 0), 0.4f),
		new CameraMove(1, 0, 3, "AsteroidObjective", 0.5f),
		new CameraMove(1, 0, 4, "RailgunTurretObjective", 0.5f),
		new CameraMove(1, 0, 6, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 1, 5, "MinerObjective", 0.4f),
		new CameraMove(1, 1, 14, new Vector3(0, 0, 0), 0.9f),
		new CameraMove(1, 1, 21, "MinerObjective", 0.4f),
		new CameraMove(1, 1, 33, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 2, 2, "AsteroidObjective", 0.5f),
		new CameraMove(1, 2, 4, "LaserTurretObjective2", 0.8f),
		new CameraMove(1, 3, 2, "ShipyardObjective", 0.6f),
		new CameraMove(1, 4, 1, "RepairStationObjective", 0.5f),
		new CameraMove(1, 4, 3, new Vector3(5f, 0, 0), 1f),
		new CameraMove(1, 5, 1, "FriendlyOutpostObjective", 0.5f),
		new CameraMove(1, 5, 3, "AsteroidObjective", 0.8f),
		new CameraMove(1, 5, 4, new Vector3(5f, 0, 0), 1f),
		new CameraMove(1, 6, 3, "MissileTurretObjective", 0.4f),
		new CameraMove(1, 7, 3, "InterceptorTurretObjective1", 0.4f),
		new CameraMove(1, 7, 4, "InterceptorTurretObjective2", 0.4f),
		new CameraMove(1, 7, 5, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 8, 3, "FriendlyOutpostObjective", 0.5f),
		new CameraMove(1, 8, 4, new Vector3(0, 0, 0), 0.9f),
		new CameraMove(1, 9, 2, "EnemyStationObjective", 0.5f),
		new CameraMove(1, 9, 4, "PowerGeneratorObjective1", 0.8f),
		new CameraMove(1, 10, 2, "RefineryObjective", 0.8f),
		new CameraMove(1, 10, 3, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 11, 2, "BeamTurretObjective", 0.4f),
		new CameraMove(1, 11, 4, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 13, 2, "AsteroidObjective", 1.2f),
		new CameraMove(1, 13, 4, "EnemyStationObjective", 1.3f),
		new CameraMove(1, 13, 5, new Vector3(0, 0, 0), 1f),
		new CameraMove(1, 14, 5, "RailgunTurretObjective", 0.8f),
		new CameraMove(1, 14, 7, new Vector3(0, 0, 0), 1f)
	};

	public static void TriggerCameraMoveForDialog(int dialogID)
	{
		PersistentData data = PersistentDataManager.GetData();
		int campaign = data.SelectedCampaignGet();
		int level = data.SelectedLevelGet();
		// Outside campaign mode nothing happens, whatever the dialog ID.
		if (data.SelectedGameModeGet() == GameMode.Campaign)
		{
			for (int i = 0; i < m_CampaignCameraMoves.Length; ++i)
			{
				if (m_CampaignCameraMoves[i].m_Campaign == campaign && m_CampaignCameraMoves[i].m_Level == level && m_CampaignCameraMoves[i].m_ID == dialogID)
				{
					TriggerCameraMove(m_CampaignCameraMoves[i]);
					return;
				}
			}
		}
	}

	private static void TriggerCameraMove(CameraMove moveData)
	{
		Vector3 targetPosition = Vector3.zero;
		if (moveData.m_TargetObjectName != null)
		{
			// GameObject.Find returns null when no active object has this name.
			GameObject targetObject = GameObject.Find(moveData.m_TargetObjectName);
			if (targetObject != null)
			{
				targetPosition = targetObject.transform.position;
				FXManager.SpawnRadarPing(targetObject.transform, 5f);
			}
			else
			{
				// The camera still lerps, to the world origin, because targetPosition stays at
				// Vector3.zero.
				Debug.Log("Camera Move Target not found: " + moveData.m_TargetObjectName);
			}
		}
		else
		{
			targetPosition = moveData.m_TargetPosition;
		}
		GameCameraController.StartCameraLerp(targetPosition, moveData.m_TargetZoom);
	}
}
