/// <summary>
/// Three reward item sizes with explicit int values from 0 to 2, rising with size.
/// </summary>
public enum RewardsAreaItemType : int
{
    Small   = 0,
    Medium  = 1,
    Large   = 2
}
