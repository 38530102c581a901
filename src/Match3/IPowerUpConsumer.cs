namespace Match3
{
    /// <summary>
    /// Sets off one kind of power-up on the board, alone or in a combo.
    /// </summary>
    public interface IPowerUpConsumer
    {
    }
}
