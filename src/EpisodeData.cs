using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

/// <summary>
/// An episode of the story, the area it plays in, whether finishing it finishes the area, and
/// what finishing it gives.
/// </summary>
[Serializable]
public class EpisodeData
{
    public int episodeNo;
    public int areaNo;
    public bool IsEndOfArea;
    public List<ExchangeData> Rewards;
}
