namespace Match3
{
    /// <summary>
    /// Runtime square: its kind, position, the container holding its drop and obstacles (null when
    /// empty) and its spawn, exit, shuffle and jam settings.
    /// </summary>
    public class SquareModel
    {
        public SquareType type;
        public SquarePosition pos;
        public ContainerModel container;
        public bool isSpawnPoint;
        public bool isExitPoint;
        public SpawnPatternModel spawnPattern;
        public bool disableShuffle;
        public bool disableJamSpread;

        public SquareModel(SquareType type, SquarePosition pos)
        {
            this.type = type;
            this.pos = pos;
        }

        public bool IsEmpty()
        {
            return container == null;
        }

        public bool HasDrop()
        {
            return container != null && container.HasDrop();
        }

        public bool HasObstacle()
        {
            return container != null && container.HasObstacle();
        }

        /// <summary>
        /// A drop with nothing on it can fall.
        /// </summary>
        public bool CanMove()
        {
            return HasDrop() && !HasObstacle();
        }

        /// <summary>
        /// A drop can be swapped in or out of a playable square with no obstacle on it.
        /// </summary>
        public bool IsSwapable()
        {
            return (type == SquareType.Base || type == SquareType.Draggable) && !HasObstacle();
        }
    }
}
