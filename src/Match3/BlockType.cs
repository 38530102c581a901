namespace Match3
{
    /// <summary>
    /// Multi-square blocks placed on the board.
    /// </summary>
    public enum BlockType
    {
        None,
        CupcakeBlock,
        PieBlock,
        SmoothieBlock,
        TableClothBlock
    }
}
