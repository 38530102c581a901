using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Bowls open (Bowl1) when hit and close again (Bowl2) on the player's next move.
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
        /// Closes every bowl still open on the board.
        /// </summary>
        public void RegisterMove()
        {
            foreach (SquarePosition position in bowlPositions)
            {
                ObstacleModel bowl = ObstacleManager.Instance.GetPriorObstacle(position);
                if (bowl != null && bowl.type == ObstacleType.Bowl1)
                {
                    ObstacleModel closedBowl = ObstacleModelFactory.Create(ObstacleType.Bowl2, position);
                    ObstacleController controller = ContainerManager.Instance.GetContainerController(position).obstacleControllers[bowl];
                    controller.SetModel(closedBowl);
                    controller.UpdateView();
                    ContainerManager.Instance.GetContainerController(position).obstacleControllers.Remove(bowl);
                    ContainerManager.Instance.GetContainerController(position).obstacleControllers.Add(closedBowl, controller);
                    position.squareModel.container.ReplaceObstacleModel(bowl, closedBowl);
                }
            }
        }

        public void Clear()
        {
            bowlPositions.Clear();
        }
    }
}
