using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Bowls open (Bowl1) when hit and close again (Bowl2) soon after the player's next move.
    /// </summary>
    public class BowlManager : MonoBehaviour
    {
        public static BowlManager Instance;

        private readonly List<SquarePosition> bowlPositions = new List<SquarePosition>();

        void Awake()
        {
            Instance = this;
        }

        public void InitLevel(LevelModel levelModel)
        {
            foreach (SquareModel square in levelModel.squares.Values)
            {
                if (square.HasObstacle() && square.container.obstacles.Exists(o => o.type.GetBaseType() == ObstacleType.Bowl1))
                {
                    bowlPositions.Add(square.pos);
                }
            }
        }

        /// <summary>
        /// Tells every bowl on the board about the move; an open bowl closes soon after.
        /// </summary>
        public void RegisterMove()
        {
            foreach (SquarePosition position in bowlPositions)
            {
                ObstacleModel bowl = ObstacleManager.Instance.GetPriorObstacle(position);
                if (bowl != null && bowl.type.GetBaseType() == ObstacleType.Bowl1)
                {
                    ((BowlObstacleController) ContainerManager.Instance.GetContainerController(position).obstacleControllers[bowl]).RegisterMove();
                }
            }
        }

        public void Clear()
        {
            bowlPositions.Clear();
        }
    }
}
