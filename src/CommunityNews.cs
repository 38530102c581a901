using System;
using UnityEngine;

/// <summary>
/// A post from the game's community page, shown in the inbox and opened as a newspaper with a link.
/// </summary>
[Serializable]
public class CommunityNews
{
    public int Id;
    public string Title;
    public string Text;
    public string Url;
    public Sprite Sprite;
    public NewspaperData NewspaperData;
}
