namespace Match3
{
    /// <summary>Values logged with a tutorial action: the step the player reached.</summary>
    public static class LogActionType
    {
        public const int Complete = 5;
    }
}
