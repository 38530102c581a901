namespace Match3
{
    /// <summary>
    /// Outline of the garland areas.
    /// </summary>
    public class GarlandBorderController : ObstacleBordersController
    {
        protected override bool IsCovered(SquarePosition position)
        {
            return HasObstacle(position, ObstacleManager.Instance.IsGarland);
        }
    }
}
