/// <summary>
/// Holds an achievement identifier as a compile-time string constant for other code to reference.
/// </summary>
public static class GPGSIds
{
    public const string achievement_wellcome = "YOUR_ACHIEVEMENT_ID";
}
