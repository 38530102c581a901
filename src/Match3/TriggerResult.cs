namespace Match3
{
    /// <summary>
    /// Outcome of hitting a square's obstacle: no obstacle there, hit refused, or hit taken.
    /// </summary>
    public enum TriggerResult
    {
        Pass,
        Deny,
        Hit
    }
}
