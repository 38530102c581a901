namespace Match3
{
    /// <summary>
    /// Level set a level belongs to: the released levels, levels under test, or QA copies.
    /// </summary>
    public enum LevelType
    {
        Master,
        Test,
        QA
    }
}
