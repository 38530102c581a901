namespace Match3
{
    /// <summary>
    /// A honey stage on a square; its view reads the square from the model.
    /// </summary>
    public class HoneyObstacleModel : ObstacleModel
    {
    }
}
