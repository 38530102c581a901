namespace Match3
{
    /// <summary>
    /// Outcome of a hit on a board item: Success when the item took it.
    /// </summary>
    public enum TaskStatus
    {
        Success,
        Failure
    }
}
