using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of effect objects, looked up by the name of their source.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public ObjectPool[] pools;

    // pool of every instance made, and how many each pool has made
    Dictionary<GameObject, ObjectPool> owner = new Dictionary<GameObject, ObjectPool>();
    Dictionary<ObjectPool, int> amount = new Dictionary<ObjectPool, int>();

    // An idle instance, or a new one while fewer than maxAmount exist; null when none is left
    public GameObject Get(string name)
    {
        for (int i = 0; i < pools.Length; i++)
        {
            ObjectPool pool = pools[i];
            if (!pool.source.name.Equals(name))
            {
                continue;
            }
            GameObject go;
            if (pool.unusedList.Count > 0)
            {
                go = pool.unusedList[pool.unusedList.Count - 1];
                pool.unusedList.RemoveAt(pool.unusedList.Count - 1);
            }
            else
            {
                int made;
                amount.TryGetValue(pool, out made);
                if (made >= pool.maxAmount)
                {
                    return null;
                }
                go = Instantiate(pool.source, pool.folder.transform);
                amount[pool] = made + 1;
                owner[go] = pool;
            }
            // activation runs the effect's OnEnable
            go.SetActive(true);
            return go;
        }
        return null;
    }

    public void Free(GameObject go)
    {
        go.SetActive(false);
        ObjectPool pool;
        if (owner.TryGetValue(go, out pool) && !pool.unusedList.Contains(go))
        {
            pool.unusedList.Add(go);
        }
    }
}
