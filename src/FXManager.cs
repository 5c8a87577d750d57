/*
 * Each static spawn call reads its prefab from m_Instance, the FXManager that woke last. It then
 * routes through one of three helpers: Spawn places a copy at a world position, SpawnAttached
 * copies the parent's pose and parents it, and SpawnPooled takes the copy from ObjectPoolManager.
 * With no live instance, an unset prefab or a missing parent, a call spawns nothing. Radar pings
 * are the only spawns this class removes itself, through a coroutine run on the instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns the game's effect prefabs. Effects that return themselves to ObjectPoolManager
/// (explosions, impacts, muzzle flashes, smoke trails, warps) are pooled; the rest are
/// instantiated. A prefab left empty spawns nothing and gives null.
/// </summary>
public class FXManager : MonoBehaviour
{
	public GameObject m_BuildFXPrefab;
	public GameObject m_CantPlaceObjectPrefab;
	public GameObject m_CloakFXPrefab;
	public GameObject m_EMPPrefab;
	public GameObject m_ExplosionSmallPrefab;
	public GameObject m_ExplosionLargePrefab;
	public GameObject m_FlareFXPrefab;
	public GameObject m_HealFXPrefab;
	public GameObject m_LaserImpactFXPrefab;
	public GameObject m_MuzzleFlashFXPrefab;
	public GameObject m_NovaPrefab;
	public GameObject m_PowerBoostFXPrefab;
	public GameObject m_RadarPingPrefab;
	public GameObject m_RailImpactFXPrefab;
	public GameObject m_SmokePlumeFXPrefab;
	public GameObject m_SmokeTrailFXPrefab;
	public GameObject m_SpaceGemPickupPrefab;
	public GameObject m_StationWarpFXPrefab;
	public GameObject m_StructureActiveAudioFXPrefab;
	public GameObject m_StructureBuildAudioFXPrefab;
	public GameObject m_StructureInvincibilityFXPrefab;
	public GameObject m_StructureStatusPrefab;
	public GameObject m_WarpFXPrefab;

	/// <summary>
	/// Set in Awake, so static calls before any FXManager wakes spawn nothing. The last instance to
	/// wake replaces earlier ones. Unity's bool test treats a destroyed instance as absent.
	/// </summary>
	protected static FXManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	#region Static

	public static GameObject SpawnBuildFX(Transform parent)
	{
		return SpawnAttached(m_Instance ? m_Instance.m_BuildFXPrefab : null, parent);
	}

	public static GameObject SpawnCantPlaceObject(Vector3 pos)
	{
		return Spawn(m_Instance ? m_Instance.m_CantPlaceObjectPrefab : null, pos);
	}

	public static GameObject SpawnCloakFX(Vector3 pos, float scale)
	{
		GameObject obj = Spawn(m_Instance ? m_Instance.m_CloakFXPrefab : null, pos);
		if (obj)
		{
			// Uniform scale, so 2 gives (2, 2, 2).
			obj.transform.localScale = new Vector3(scale, scale, scale);
		}
		return obj;
	}

	public static void SpawnEMP(Vector3 pos)
	{
		Spawn(m_Instance ? m_Instance.m_EMPPrefab : null, pos);
	}

	/// <summary>
	/// A size above 0 gives the large explosion scaled by it; 0 gives the small one.
	/// </summary>
	public static void SpawnExplosion(Vector3 pos, float size)
	{
		if (m_Instance)
		{
			// Any size above 0 picks the large prefab scaled by size, so 2.5 gives scale 2.5. A
			// size of 0 or below picks the small prefab at scale 1.
			GameObject prefab = size > 0.0f ? m_Instance.m_ExplosionLargePrefab : m_Instance.m_ExplosionSmallPrefab;
			GameObject obj = SpawnPooled(prefab, pos, Quaternion.identity);
			if (obj)
			{
				// Pooled objects keep their last scale, so it is always set.
				float scale = size > 0.0f ? size : 1.0f;
				obj.transform.localScale = new Vector3(scale, scale, scale);
			}
		}
	}

	public static FlareFX SpawnFlareFX(Transform parent)
	{
		GameObject obj = SpawnAttached(m_Instance ? m_Instance.m_FlareFXPrefab : null, parent);
		// Null when the instance, prefab or parent is missing, or when the prefab has no FlareFX.
		return obj ? obj.GetComponent<FlareFX>() : null;
	}

	public static GameObject SpawnHealFX(Vector3 pos)
	{
		return Spawn(m_Instance ? m_Instance.m_HealFXPrefab : null, pos);
	}

	public static void SpawnLaserImpactFX(Vector3 pos)
	{
		SpawnPooled(m_Instance ? m_Instance.m_LaserImpactFXPrefab : null, pos, Quaternion.identity);
	}

	public static GameObject SpawnMuzzleFlashFX(Vector3 pos)
	{
		return SpawnPooled(m_Instance ? m_Instance.m_MuzzleFlashFXPrefab : null, pos, Quaternion.identity);
	}

	public static void SpawnNova(Vector3 pos)
	{
		Spawn(m_Instance ? m_Instance.m_NovaPrefab : null, pos);
	}

	public static GameObject SpawnPowerBoostFX(Vector3 pos)
	{
		return Spawn(m_Instance ? m_Instance.m_PowerBoostFXPrefab : null, pos);
	}

	/// <summary>
	/// A ping that follows the target and goes after time seconds (game time).
	/// </summary>
	public static void SpawnRadarPing(Transform target, float time)
	{
		// Both the manager and the target must be live. The ping is parented to the target, so it
		// follows it.
		if (m_Instance && target)
		{
			GameObject obj = SpawnAttached(m_Instance.m_RadarPingPrefab, target);
			if (obj)
			{
				// The timer runs on the manager, so the ping needs no component of its own to
				// remove itself.
				m_Instance.StartCoroutine(m_Instance.DestroyAfter(obj, time));
			}
		}
	}

	public static void SpawnRailImpactFX(Vector3 pos, Vector3 dir)
	{
		GameObject obj = SpawnPooled(m_Instance ? m_Instance.m_RailImpactFXPrefab : null, pos, Quaternion.identity);
		if (obj)
		{
			RailImpactFX fx = obj.GetComponent<RailImpactFX>();
			// Pooled at identity rotation. The direction reaches the effect only through SetDir,
			// and only when RailImpactFX is present.
			if (fx)
			{
				fx.SetDir(dir);
			}
		}
	}

	/// <summary>
	/// Spawned at the origin; the caller parents it.
	/// </summary>
	public static GameObject SpawnSmokePlumeFX()
	{
		return Spawn(m_Instance ? m_Instance.m_SmokePlumeFXPrefab : null, Vector3.zero);
	}

	public static GameObject SpawnSmokeTrailFX(Vector3 pos)
	{
		return SpawnPooled(m_Instance ? m_Instance.m_SmokeTrailFXPrefab : null, pos, Quaternion.identity);
	}

	public static GameObject SpawnSpaceGemPickup(Vector3 pos)
	{
		return Spawn(m_Instance ? m_Instance.m_SpaceGemPickupPrefab : null, pos);
	}

	public static void SpawnStationWarpFX(Vector3 pos)
	{
		Spawn(m_Instance ? m_Instance.m_StationWarpFXPrefab : null, pos);
	}

	public static GameObject SpawnStructureActiveAudioFXPrefab(Transform parent)
	{
		return SpawnAttached(m_Instance ? m_Instance.m_StructureActiveAudioFXPrefab : null, parent);
	}

	public static GameObject SpawnStructureBuildAudioFX(Transform parent)
	{
		return SpawnAttached(m_Instance ? m_Instance.m_StructureBuildAudioFXPrefab : null, parent);
	}

	public static GameObject SpawnStructureInvincibilityFX(Transform parent)
	{
		return SpawnAttached(m_Instance ? m_Instance.m_StructureInvincibilityFXPrefab : null, parent);
	}

	public static GameObject SpawnStructureStatusObject(Vector3 pos)
	{
		return Spawn(m_Instance ? m_Instance.m_StructureStatusPrefab : null, pos);
	}

	public static void SpawnWarpFX(Vector3 pos)
	{
		SpawnPooled(m_Instance ? m_Instance.m_WarpFXPrefab : null, pos, Quaternion.identity);
	}

	#endregion Static

	/************/

	private static GameObject Spawn(GameObject prefab, Vector3 pos)
	{
		if (prefab == null)
		{
			return null;
		}
		// Not pooled, and nothing in this class removes it later.
		return Instantiate(prefab, pos, Quaternion.identity);
	}

	private static GameObject SpawnAttached(GameObject prefab, Transform parent)
	{
		if (prefab == null || parent == null)
		{
			return null;
		}
		// Placed at the parent's position and rotation before parenting. SetParent keeps that
		// world pose, so the effect starts exactly on the parent.
		GameObject obj = Instantiate(prefab, parent.position, parent.rotation);
		obj.transform.SetParent(parent);
		return obj;
	}

	private static GameObject SpawnPooled(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		if (prefab == null)
		{
			return null;
		}
		// Without a pool manager (e.g. while a level restarts) the effect is made directly;
		// ObjectPoolManager.DespawnObject then destroys it.
		GameObject obj = ObjectPoolManager.SpawnObject(prefab, pos, rot);
		if (obj == null)
		{
			obj = Instantiate(prefab, pos, rot);
		}
		return obj;
	}

	private IEnumerator DestroyAfter(GameObject obj, float time)
	{
		yield return new WaitForSeconds(time);
		// The target may be destroyed before the wait ends, taking its child ping with it, so the
		// ping is checked before Destroy.
		if (obj)
		{
			Destroy(obj);
		}
	}
}
