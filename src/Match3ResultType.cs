/// <summary>
/// Represents the result of a match.
/// </summary>

public enum Match3ResultType
{
    /// <summary>
    /// None is -1, so default(Match3ResultType) is Lose, not None.
    /// </summary>
    None=-1,
    Lose=0,
    Win,
    Quit
}
