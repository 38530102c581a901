namespace Match3
{
    /// <summary>
    /// Serialized obstacle placed on a square.
    /// </summary>
    [System.Serializable]
    public class ObstacleData
    {
        public ObstacleType obstacleType;

        public ObstacleData(ObstacleType obstacleType)
        {
            this.obstacleType = obstacleType;
        }
    }
}
