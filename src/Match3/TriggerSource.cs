namespace Match3
{
    /// <summary>
    /// What hits an obstacle; each obstacle accepts only some sources (a hammer hits any).
    /// </summary>
    public enum TriggerSource
    {
        Merge,
        Neighbor,
        PowerUp,
        DropDestroy,
        Hammer
    }
}
