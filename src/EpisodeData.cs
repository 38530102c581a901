using System;

/// <summary>
/// An episode of the story, the area it plays in, and whether finishing it finishes the area.
/// </summary>
[Serializable]
public class EpisodeData
{
    public int episodeNo;
    public int areaNo;
    public bool IsEndOfArea;
}
