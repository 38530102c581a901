/// <summary>
/// What a group of speech bubbles answers. The match-3 results share their values with
/// Match3PerformanceType, so a result picks its comment by a cast.
/// </summary>
public enum SpeechBubbleType
{
    LosesInRow = -2,
    Lose = -1,
    None = 0,
    Win = 1,
    EasyWin = 2,
    LastMoveWin = 3,
    Quit = 10,
    /// <summary>A reaction to the player tapping the speaker.</summary>
    UserClick = 20
}
