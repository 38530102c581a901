namespace Match3
{
    /// <summary>
    /// A black box stage on a square; its view reads the square from the model.
    /// </summary>
    public class BlackBoxObstacleModel : ObstacleModel
    {
    }
}
