/*
 * Maps each prefab to its GameObjectPool and creates the pool on the first request, using the
 * parent and setParent passed then. Later calls with other parent arguments reuse that first pool
 * unchanged. Spawn and Recycle pass instances through these pools.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DalraRo.ObjectPooling
{
    /// <summary>
    /// One pool per prefab, made on first use.
    /// </summary>
    public static class GameObjectPooler
    {
        private static readonly Dictionary<GameObject, GameObjectPool> Pools = new Dictionary<GameObject, GameObjectPool>();

        public static GameObjectPool GetPool(GameObject prefab, Transform parent, bool setParent)
        {
            if (!Pools.TryGetValue(prefab, out GameObjectPool pool))
            {
                pool = new GameObjectPool(prefab, parent, setParent);
                Pools.Add(prefab, pool);
            }
            return pool;
        }

        public static void Prefabricate(GameObject prefab, int count, Transform parent = null, bool setParent = false)
        {
            GetPool(prefab, parent, setParent).Prefabricate(count);
        }

        public static bool TryGetPoolForPrefab(GameObject prefab, out GameObjectPool pool)
        {
            return Pools.TryGetValue(prefab, out pool);
        }

        /// <summary>
        /// An active instance of the prefab under parent.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            // Spawn always passes setParent false, so a pool first created here instantiates
            // without a parent; SetParent then places the instance, at the scene root when parent
            // is null.
            GameObject instance = GetPool(prefab, parent, false).Pop();
            instance.transform.SetParent(parent);
            return instance;
        }

        /// <summary>
        /// Back to its pool; an object no pool made is destroyed.
        /// </summary>
        public static void Recycle(GameObject instance)
        {
            // Checks each pool in turn with Contains, so the cost grows with the number of pools
            // and their sizes; the first pool that holds the instance takes it.
            GameObjectPool pool = Pools.Values.FirstOrDefault(p => p.Contains(instance));
            if (pool != null)
            {
                pool.Inactivate(instance);
            }
            else
            {
                Object.Destroy(instance);
            }
        }
    }
}
