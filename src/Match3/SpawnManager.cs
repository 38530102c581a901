using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Decides what new drops enter the board at spawn squares, and knows the level's portals.
    /// After a win the additional drop mode spawns plain colours only; spawners can be held off
    /// for a while.
    /// </summary>
    public class SpawnManager : MonoBehaviour
    {
        public static SpawnManager Instance;

        private readonly List<PortalModel> portals = new List<PortalModel>();
        private bool additionalDropMode;
        private bool spawnersEnabled = true;

        void Awake()
        {
            Instance = this;
        }

        public void Init(LevelModel levelModel)
        {
            portals.AddRange(levelModel.portals);
            additionalDropMode = false;
            spawnersEnabled = true;
        }

        public void SetAdditionalDropMode()
        {
            additionalDropMode = true;
        }

        public bool IsSpawnPoint(SquarePosition position)
        {
            return position.squareModel != null && position.squareModel.isSpawnPoint;
        }

        public void DisableAllSpawners()
        {
            spawnersEnabled = false;
        }

        /// <summary>
        /// The board fills again at once, as it does when gravity comes back on.
        /// </summary>
        public void EnableAllSpawners()
        {
            spawnersEnabled = true;
            GravityManager.Instance.Fill();
        }

        public bool IsSpawnEnabled()
        {
            return spawnersEnabled;
        }

        /// <summary>
        /// Drops whose spawning is held to the level's limits (collectables).
        /// </summary>
        public bool IsLimitedDrop(DropType dropType)
        {
            return dropType == DropType.Almond || dropType == DropType.CookieAnimal1;
        }

        /// <summary>
        /// The next drop for a spawn square: a limited drop when one is due, then the square's
        /// spawn pattern, otherwise a colour of the level's drop set.
        /// </summary>
        public DropType GetNextDropType(SquareModel spawnSquare)
        {
            if (additionalDropMode)
            {
                return DropType.RandomColor;
            }

            DropType immediate = LimitManager.Instance.GetImmediateDropType();
            if (immediate != DropType.None)
            {
                return immediate;
            }

            return spawnSquare.spawnPattern != null ? spawnSquare.spawnPattern.Next() : DropType.RandomColor;
        }

        /// <summary>
        /// The obstacle that comes in with a new drop: one whose chance comes up within its limits,
        /// none after a win.
        /// </summary>
        public ObstacleType GetNextObstacleType()
        {
            return additionalDropMode ? ObstacleType.None : LimitManager.Instance.GetImmediateObstacleType();
        }

        public bool IsPortalInPoint(SquarePosition position)
        {
            return portals.Exists(p => p.inPosition.Equals(position));
        }

        public bool IsPortalOutPoint(SquarePosition position)
        {
            return portals.Exists(p => p.outPosition.Equals(position));
        }

        public SquarePosition GetPortalOutPointOf(SquarePosition position)
        {
            return portals.Find(p => p.inPosition.Equals(position)).outPosition;
        }

        public SquarePosition GetPortalInPointOf(SquarePosition position)
        {
            return portals.Find(p => p.outPosition.Equals(position)).inPosition;
        }

        public void Clear()
        {
            portals.Clear();
            additionalDropMode = false;
        }
    }
}
