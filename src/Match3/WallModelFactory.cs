namespace Match3
{
    /// <summary>
    /// Turns a wall obstacle on a square into the wall on that side of the square.
    /// </summary>
    public static class WallModelFactory
    {
        public static WallModel Create(ObstacleType wallType, SquarePosition position)
        {
            switch (wallType)
            {
                case ObstacleType.WallUp:
                    return new WallModel(position, position + SquarePosition.Up);
                case ObstacleType.WallDown:
                    return new WallModel(position, position + SquarePosition.Down);
                case ObstacleType.WallLeft:
                    return new WallModel(position, position + SquarePosition.Left);
                default:
                    return new WallModel(position, position + SquarePosition.Right);
            }
        }
    }
}
