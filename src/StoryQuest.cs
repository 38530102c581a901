using System;

/// <summary>
/// Where a quest sits in the story: its area and episode, and whether it is the episode's last.
/// </summary>
[Serializable]
public class StoryQuest
{
    public int QuestId;
    public int AreaNo;
    public int EpisodeNo;
    public bool IsLastQuest;
}
