using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The community news posts, read from the collections bundle.
/// </summary>
public class CommunityNewsCollection : ScriptableObject
{
    public List<CommunityNews> CommunityNews = new List<CommunityNews>();
}
