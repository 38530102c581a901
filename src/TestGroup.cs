using System;

/// <summary>
/// The A/B test groups the server puts a player in. A level or offer made for several groups
/// carries all their flags.
/// </summary>
[Flags]
public enum TestGroup
{
    A = 1,
    B = 2,
    C = 4,
    AB = A | B,
    ABC = A | B | C
}
