using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Carpets laid on squares; the carpet goal is met once every floor square has one.
    /// </summary>
    public class CarpetManager : MonoBehaviour
    {
        public static CarpetManager Instance;

        public Transform carpetsRoot;
        public GameObject carpetPrefab;

        private readonly Dictionary<SquarePosition, CarpetModel> carpets = new Dictionary<SquarePosition, CarpetModel>();
        private readonly List<GameObject> carpetViews = new List<GameObject>();

        void Awake()
        {
            Instance = this;
        }

        public void CreateCarpetModel(SquareModel square, ObstacleType obstacleType)
        {
            carpets[square.pos] = new CarpetModel(square.pos);
            LimitManager.Instance.AddToCounter(square, obstacleType);
        }

        public bool HasCarpet(SquarePosition position)
        {
            return carpets.ContainsKey(position);
        }

        public void InitLevel(LevelModel levelModel)
        {
            foreach (CarpetModel carpet in carpets.Values)
            {
                GameObject carpetObject = TrashMan.spawn(carpetPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(carpet.position), Quaternion.identity);
                carpetObject.transform.SetParent(carpetsRoot);
                carpetViews.Add(carpetObject);
            }
        }

        public void Clear()
        {
            foreach (GameObject carpetObject in carpetViews)
            {
                TrashMan.despawn(carpetObject);
            }
            carpetViews.Clear();
            carpets.Clear();
        }
    }
}
