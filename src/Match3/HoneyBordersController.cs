namespace Match3
{
    /// <summary>
    /// Outline of the honey areas.
    /// </summary>
    public class HoneyBordersController : ObstacleBordersController
    {
        protected override bool IsCovered(SquarePosition position)
        {
            return HasObstacle(position, ObstacleManager.Instance.IsHoney);
        }
    }
}
