namespace Match3
{
    /// <summary>
    /// Kind of a board square. None is a hole (and the border ring around the board).
    /// </summary>
    public enum SquareType
    {
        None,
        Base,
        Draggable,
        Invalid
    }
}
