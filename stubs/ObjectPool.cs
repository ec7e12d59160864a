// Stand-in for the object-pool helper: each prefab keeps a pool of inactive copies to reuse.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>Takes an inactive copy from the pool, or makes one, activates it, then places it.</summary>
    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            pools[prefab] = pool = new List<GameObject>();
        }
        pool.RemoveAll(o => o == null);
        GameObject obj;
        if (pool.Count > 0)
        {
            obj = pool[0];
            pool.RemoveAt(0);
            obj.SetActive(true);
        }
        else
        {
            obj = (GameObject)Object.Instantiate(prefab, position, rotation);
            prefabOf[obj] = prefab;
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        return obj;
    }

    /// <summary>Deactivates the object and puts it back in its prefab's pool.</summary>
    public static void Recycle(this GameObject obj)
    {
        obj.SetActive(false);
        pools[prefabOf[obj]].Add(obj);
    }
}
