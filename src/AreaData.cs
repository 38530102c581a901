using System;

/// <summary>
/// An area of the café map, by number.
/// </summary>
[Serializable]
public class AreaData
{
    public int areaNo;
}
