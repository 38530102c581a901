using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every episode, read from the "Episodes" collection.
/// </summary>
public class EpisodeDataCollection : ScriptableObject
{
    public List<EpisodeData> Episodes = new List<EpisodeData>();

    public EpisodeData GetEpisodeByNo(int episodeNo)
    {
        return Episodes.Find(e => e.episodeNo == episodeNo);
    }
}
