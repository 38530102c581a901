namespace com.calnero.managers.rewardManager
{
    /// <summary>
    /// Category an inventory subtype is logged under when its value changes.
    /// </summary>
    public enum DifficultyType
    {
        Score,
        Booster,
        Bug,
        Bone,
        Slot,
        Tile,
        Hole
    }
}
