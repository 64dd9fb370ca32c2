// Stand-in for PathologicalGames' PoolManager: named pools registered when their SpawnPool wakes. Spawn
// reuses a despawned clone of the prefab or instantiates a new one under the pool, and activates it;
// Despawn and DespawnAll deactivate; enumerating a pool yields the spawned ones.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour, IEnumerable
    {
        public string poolName;
        readonly List<(Transform prefab, Transform instance)> made = new List<(Transform, Transform)>();
        readonly List<Transform> spawned = new List<Transform>();

        void Awake() { PoolManager.Pools[poolName] = this; }
        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(Transform prefab)
        {
            Transform instance = made.Where(m => m.prefab == prefab && m.instance != null && !spawned.Contains(m.instance))
                .Select(m => m.instance).FirstOrDefault();
            if (instance == null)
            {
                instance = Instantiate(prefab);
                instance.gameObject.SetActive(false);
                instance.SetParent(transform);
                made.Add((prefab, instance));
            }
            spawned.Add(instance);
            // Spawning only activates the object, and the overload with a position sets it after
            // activation, so OnEnable sees the old place; PoolManager itself also sends an
            // OnSpawned message, which this does not.
            instance.gameObject.SetActive(true);
            return instance;
        }

        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            Transform instance = Spawn(prefab);
            instance.position = position;
            instance.rotation = rotation;
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
        }

        public void DespawnAll()
        {
            foreach (Transform t in spawned.ToList()) Despawn(t);
        }

        public IEnumerator GetEnumerator() { return spawned.ToList().GetEnumerator(); }
    }
}
