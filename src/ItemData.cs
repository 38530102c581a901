using System;

/// <summary>
/// An item of the café map: its id, the template its object is named by, its area, and the item
/// whose chosen skin it copies (0 for none).
/// </summary>
[Serializable]
public class ItemData
{
    public int id;
    public string templateName;
    public int areaNo;
    public int referenceItemId;
}
