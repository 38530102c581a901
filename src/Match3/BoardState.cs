namespace Match3
{
    /// <summary>
    /// Input state of the board. Complete and Fail end the level.
    /// </summary>
    public enum BoardState
    {
        Unlocked,
        Lock,
        Complete,
        Fail
    }
}
