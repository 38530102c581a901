namespace Match3
{
    /// <summary>
    /// Difficulty mark of a level, shown on the level UI and used for the win rewards.
    /// </summary>
    public enum LevelDifficultyType
    {
        NormalLevel,
        HardLevel,
        SuperHardLevel
    }
}
