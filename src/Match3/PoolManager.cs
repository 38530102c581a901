using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Fills the drop pool before a level starts, so the first moves do not create objects.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        public static PoolManager Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Makes one pooled drop view per square of the level.
        /// </summary>
        public void InitPool(LevelData levelData)
        {
            List<GameObject> drops = new List<GameObject>();
            for (int i = 0; i < levelData.squares.Count; i++)
            {
                drops.Add(TrashMan.spawn(DropManager.Instance.dropPrefab, Vector3.zero, Quaternion.identity));
            }
            foreach (GameObject drop in drops)
            {
                TrashMan.despawn(drop);
            }
        }
    }
}
