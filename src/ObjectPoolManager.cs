/*
 * Reuses GameObject instances per prefab instead of instantiating and destroying them each time.
 * Each prefab gets an ObjectPool, created on its first spawn and keyed by the prefab reference,
 * with its own parent object under a shared "ObjectPools" root. Instances built by a pool carry an
 * ObjectPoolMember naming that pool, which lets DespawnObject return them to it or destroy objects
 * that never came from a pool. Despawned objects are deactivated at once but join the reusable
 * stack only in this manager's next Update, so they are not handed out again before then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour
{
    /// <summary>
    /// Added once when an instance is first created; its presence is the only test DespawnObject
    /// uses to tell pooled objects apart.
    /// </summary>
    private class ObjectPoolMember : MonoBehaviour
    {
        public ObjectPool m_OwnerPool = null;
    }

    private class ObjectPool
    {
        public ObjectPool(GameObject prefab, GameObject parent)
        {
            m_Prefab = prefab;

            m_DespawnedObjects = new Stack<GameObject>();
            m_InactiveObjects = new Stack<GameObject>();

            m_ParentObject = new GameObject();
            m_ParentObject.name = prefab.name + "Pool";
            m_ParentObject.transform.SetParent(parent.transform);
        }

        public GameObject Spawn(Vector3 position, Quaternion rotation)
        {
            GameObject obj;
            if (m_InactiveObjects.Count == 0)
            {
                obj = Instantiate(m_Prefab, position, rotation);
                obj.transform.SetParent(m_ParentObject.transform);
                obj.AddComponent<ObjectPoolMember>().m_OwnerPool = this;
            }
            else
            {
                obj = m_InactiveObjects.Pop();

                // A pooled object destroyed elsewhere compares equal to null in Unity; recursing
                // skips it, and once the stack is empty the call instantiates a new one.
                if (obj == null)
                {
                    // probably got destroyed so try to spawn again for a new one
                    return Spawn(position, rotation);
                }
            }

            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);

            return obj;
        }

        /// <summary>
        /// The object keeps its parent and components; only deactivation and the push happen here.
        /// </summary>
        public void Despawn(GameObject obj)
        {
            obj.SetActive(false);
            m_DespawnedObjects.Push(obj);
        }

        /// <summary>
        /// Moves this frame's despawned objects onto the reusable stack and drops any that were
        /// destroyed meanwhile.
        /// </summary>
        public void RecycleObjects()
        {
            foreach (GameObject o in m_DespawnedObjects)
            {
                if (o != null)
                {
                    m_InactiveObjects.Push(o);
                }
            }
            m_DespawnedObjects.Clear();
        }

        private GameObject m_Prefab = null;
        private Stack<GameObject> m_DespawnedObjects = null;
        private Stack<GameObject> m_InactiveObjects = null;
        private GameObject m_ParentObject = null;
    }

    private GameObject m_ObjectPoolParent = null;
    private Dictionary<GameObject, ObjectPool> m_ObjectPools = new Dictionary<GameObject, ObjectPool>();

    protected static ObjectPoolManager m_Instance = null;

    private void Awake()
    {
        m_Instance = this;

        m_ObjectPoolParent = new GameObject();
        m_ObjectPoolParent.name = "ObjectPools";
    }

    private void Update()
    {
        foreach (ObjectPool pool in m_ObjectPools.Values)
        {
            pool.RecycleObjects();
        }
    }

    private void AddPool(GameObject prefab)
    {
        if (prefab != null && !m_ObjectPools.ContainsKey(prefab))
        {
            // One pool per distinct prefab; two prefab assets with the same name still get
            // separate pools and parent objects.
            m_ObjectPools[prefab] = new ObjectPool(prefab, m_ObjectPoolParent);
        }
    }

    public static GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (m_Instance == null)
        {
            // maybe level has been restarted
            return null;
        }

        m_Instance.AddPool(prefab);
        return m_Instance.m_ObjectPools[prefab].Spawn(position, rotation);
    }

    public static void DespawnObject(GameObject obj)
    {
        ObjectPoolMember member = obj.GetComponent<ObjectPoolMember>();
        if (member == null)
        {
            // not from the pool
            GameObject.Destroy(obj);
        }
        else
        {
            member.m_OwnerPool.Despawn(obj);
        }
    }
}
