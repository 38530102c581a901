/*
 * Plain serializable record of one character's profile, holding only public fields so a serializer
 * can copy it as one unit.
 */
using System;

/// <summary>
/// Transfer character single info
/// </summary>
[Serializable]
public class CharacterInfo
{
    public string Id;
    public string Name;
    public string TemplateName;
    public int Order;
    public bool IsUnlockable;
    public bool IsCustomer;
    public int Age;
    public string Job;
    public string Zodiac;
    public string Likes;
    public string Dislikes;
    public string Motto;
    public string Description;
}
