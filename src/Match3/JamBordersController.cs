namespace Match3
{
    /// <summary>
    /// Outline of the jam areas.
    /// </summary>
    public class JamBordersController : ObstacleBordersController
    {
        protected override bool IsCovered(SquarePosition position)
        {
            return HasObstacle(position, t => t == ObstacleType.Jam1);
        }
    }
}
