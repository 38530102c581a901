namespace Match3
{
    /// <summary>
    /// A bowl stage on a square; its view reads the square from the model.
    /// </summary>
    public class BowlObstacleModel : ObstacleModel
    {
    }
}
