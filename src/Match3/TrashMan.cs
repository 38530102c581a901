using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Object pool for board pieces and effects: despawned objects are deactivated and handed out
    /// again by the next spawn of the same prefab instead of making new ones.
    /// </summary>
    public static class TrashMan
    {
        private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        public static GameObject spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            Stack<GameObject> pool;
            GameObject instance = null;
            if (pools.TryGetValue(prefab, out pool))
            {
                while (pool.Count > 0 && instance == null)
                {
                    instance = pool.Pop();
                }
            }

            if (instance == null)
            {
                instance = Object.Instantiate(prefab, position, rotation);
                prefabOf[instance] = prefab;
            }
            else
            {
                instance.transform.position = position;
                instance.transform.rotation = rotation;
            }

            instance.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Returns a spawned object to its pool; objects not made by spawn are destroyed.
        /// </summary>
        public static void despawn(GameObject instance)
        {
            GameObject prefab;
            if (!prefabOf.TryGetValue(instance, out prefab))
            {
                Object.Destroy(instance);
                return;
            }

            instance.SetActive(false);
            if (!pools.ContainsKey(prefab))
            {
                pools.Add(prefab, new Stack<GameObject>());
            }
            pools[prefab].Push(instance);
        }
    }
}
