using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// What sits on a square: at most one drop and a stack of obstacles, the last added on top.
    /// The id ties the model to its view in ContainerManager.
    /// </summary>
    public class ContainerModel
    {
        public readonly int id = IdGenerator.GetNewId();
        public DropModel drop;
        public List<ObstacleModel> obstacles = new List<ObstacleModel>();
        /// <summary>
        /// A stable container stays in place when drops fall around it.
        /// </summary>
        public bool stable;

        public bool HasDrop()
        {
            return drop != null;
        }

        public bool HasObstacle()
        {
            return obstacles.Count > 0;
        }

        public void AddObstacleModel(ObstacleModel obstacleModel)
        {
            obstacles.Add(obstacleModel);
        }

        public void ReplaceObstacleModel(ObstacleModel oldObstacleModel, ObstacleModel newObstacleModel)
        {
            obstacles[obstacles.IndexOf(oldObstacleModel)] = newObstacleModel;
        }

        /// <summary>
        /// Carpet spreads under a square unless an obstacle that hides its drop lies on top.
        /// </summary>
        public bool AllowCarpetSpread()
        {
            ObstacleModel top = GetPriorObstacle();
            return top == null || top.allowMatch;
        }

        /// <summary>
        /// The top obstacle, which takes the next hit; null when there is none.
        /// </summary>
        public ObstacleModel GetPriorObstacle()
        {
            return obstacles.Count > 0 ? obstacles[obstacles.Count - 1] : null;
        }
    }
}
