// Stand-in for PathologicalGames' PoolManager: named pools (SpawnPool components register under
// their poolName) that spawn copies of a prefab, take them back inactive and reuse them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        /// <summary>A despawned copy of the prefab or a new one, placed, under parent (else the pool), active; sent OnSpawned.</summary>
        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            Transform instance = despawned.Find(t => t != null && prefabOf[t] == prefab);
            if (instance != null) despawned.Remove(instance);
            else
            {
                instance = Instantiate(prefab.gameObject, transform).transform;
                instance.gameObject.SetActive(false);
                instance.name = prefab.name;
                prefabOf[instance] = prefab;
            }
            instance.SetParent(parent != null ? parent : transform, false);
            instance.position = position;
            instance.rotation = rotation;
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            // Only the spawned object itself gets OnSpawned in this stub, through SendMessage.
            // PoolManager broadcasts it to the object's children as well.
            instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) => Spawn(prefab, position, rotation, null);
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent) => Spawn(prefab.transform, position, rotation, parent);
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation) => Spawn(prefab.transform, position, rotation, null);
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position, Quaternion rotation) => Spawn(prefab.transform, position, rotation, null).GetComponent<ParticleSystem>();
        public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);
        public Transform Spawn(Transform prefab, Transform parent) => Spawn(prefab, Vector3.zero, Quaternion.identity, parent);

        public bool IsSpawned(Transform instance) => instance != null && spawned.Contains(instance);

        public void Despawn(Transform instance) => Despawn(instance, null);

        public void Despawn(Transform instance, Transform parent)
        {
            // No OnDespawned message is sent here, unlike PoolManager, which sends OnDespawned to
            // the instance as it goes back into its pool.
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform, false);
            despawned.Add(instance);
        }
    }
}
