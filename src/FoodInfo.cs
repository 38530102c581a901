using System;
using System.Collections.Generic;

/// <summary>
/// A food of the café's cookbook: its text keys, list order and cooking tips.
/// </summary>
[Serializable]
public class FoodInfo
{
    public int Id;
    public string Name;
    public string Title;
    public string Description;
    public int Order;
    public List<string> Tips = new List<string>();
}
