// Stand-in for PoolManager (PathologicalGames): a plain replacement with only the members that src/ and host/ call,
// written from those callers. A prefab's art is a blank placeholder: a new object of the prefab's name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key] => pools[key];

        public SpawnPool Create(string poolName)
        {
            var pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            return pools[poolName] = pool;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName)
        {
            var instance = despawned.Find(t => t && t.gameObject.name == prefabName);
            if (instance == null) return new GameObject(prefabName).transform;
            despawned.Remove(instance);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            despawned.Add(instance);
        }
    }
}
