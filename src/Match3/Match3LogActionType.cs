namespace Match3
{
    /// <summary>Action ids logged, and given as exchange reasons, when a level ends.</summary>
    public enum Match3LogActionType
    {
        GOALS_COMPLETE = 100004,
        SUPER_HARD_LEVEL_COMPLETE = 100005,
        DELIVERY_EVENT__BRONZE = 100030,
        DELIVERY_EVENT__SILVER = 100031,
        DELIVERY_EVENT__GOLD = 100032,
        ORANGE_EVENT__BRONZE = 100040,
        ORANGE_EVENT__SILVER = 100041,
        ORANGE_EVENT__GOLD = 100042
    }
}
