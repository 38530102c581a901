namespace Match3
{
    /// <summary>
    /// Kind of in-level tutorial step; TutorialFactory maps each to its tutorial class.
    /// </summary>
    public enum TutorialType
    {
        Swap,
        DoubleClick,
        ClickToContinue,
        Hammer,
        RainbowHammer
    }
}
