using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Carpets laid on squares; the carpet goal is met once every floor square has one. A plane
    /// taking off from a carpet lays carpet where it strikes.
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
                CreateCarpetView(carpet.position);
            }
        }

        /// <summary>
        /// Spreads carpet from origin to the square, unless an obstacle hiding its drop lies there.
        /// </summary>
        public void TryCreateCarpet(SquarePosition origin, SquarePosition position)
        {
            if (HasCarpet(origin) && (position.squareModel.IsEmpty() || position.squareModel.container.AllowCarpetSpread()))
            {
                CreateCarpetAt(position);
            }
        }

        /// <summary>
        /// Lays carpet on a playable square that has none, counting toward the carpet goal.
        /// </summary>
        public void CreateCarpetAt(SquarePosition position)
        {
            if (!HasCarpet(position) && BoardManager.Instance.ValidatePosition(position))
            {
                carpets.Add(position, new CarpetModel(position));
                CreateCarpetView(position);
                if (TargetManager.Instance.CanAdd(TargetType.Carpet))
                {
                    TargetManager.Instance.CommitTarget(TargetType.Carpet, 1);
                }
            }
        }

        private void CreateCarpetView(SquarePosition position)
        {
            GameObject carpetObject = TrashMan.spawn(carpetPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            carpetObject.transform.SetParent(carpetsRoot);
            carpetViews.Add(carpetObject);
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
