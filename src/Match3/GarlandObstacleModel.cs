namespace Match3
{
    /// <summary>
    /// A garland stage on a square. immediateDestroySignal is set when a popping neighbour sets
    /// it off, so it pops at once and passes the chain on.
    /// </summary>
    public class GarlandObstacleModel : ObstacleModel
    {
        public bool immediateDestroySignal;
    }
}
