using System;

/// <summary>
/// An item of the café map: its id, name, the template its object is named by, price, whether it
/// takes skins, its area, and the item whose chosen skin it copies (0 for none).
/// </summary>
[Serializable]
public class ItemData
{
    public int id;
    public string name;
    public string templateName;
    public int price;
    public bool skinnable;
    public int areaNo;
    public int referenceItemId;
}
