using System;

/// <summary>
/// Type of hint identification
/// </summary>
public enum LoadingHintType
{
    /// <summary>
    /// None is 0, so an unassigned field means no hint.
    /// </summary>
    None,
    Merge,
    DoubleClick,
    Booster,
    Combo,
}
