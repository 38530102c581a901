using System;
using System.Collections.Generic;
using System.Linq;
using com.calnero.quests;
using UnityEngine;

/// <summary>
/// The story side of every quest, read from the "StoryQuests" collection. ComposeGraphs links the
/// quests of each episode by their requirements, so the quests played before one can be listed.
/// </summary>
public class StoryQuestCollection : ScriptableObject
{
    public List<StoryQuest> StoryQuests = new List<StoryQuest>();

    /// <summary>Per episode number, in episode order: its quests, each linked from the quests it requires.</summary>
    [NonSerialized]
    public SortedDictionary<int, Graph<StoryQuest>> EpisodeQuestGraphs = new SortedDictionary<int, Graph<StoryQuest>>();

    /// <summary>Per episode number: the id of its last quest.</summary>
    [NonSerialized]
    public SortedDictionary<int, int> EpisodeLastQuest = new SortedDictionary<int, int>();

    public StoryQuest GetStoryQuestByQuestId(int questId)
    {
        return StoryQuests.Find(q => q.QuestId == questId);
    }

    /// <summary>
    /// The quests of one episode of an area, by quest id.
    /// </summary>
    public Dictionary<int, StoryQuest> GetStoryQuestsByEpisode(int areaNo, int episodeNo)
    {
        return StoryQuests.Where(q => q.AreaNo == areaNo && q.EpisodeNo == episodeNo).ToDictionary(q => q.QuestId);
    }

    /// <summary>
    /// Requirements on quests of another episode are left out, so each graph holds one episode.
    /// </summary>
    public void ComposeGraphs(QuestCollection questCollection)
    {
        EpisodeQuestGraphs.Clear();
        EpisodeLastQuest.Clear();
        foreach (var episode in StoryQuests.GroupBy(q => q.EpisodeNo))
        {
            var graph = new Graph<StoryQuest>(episode.Count());
            foreach (var storyQuest in episode)
            {
                graph.Add(storyQuest);
                if (storyQuest.IsLastQuest)
                    EpisodeLastQuest[episode.Key] = storyQuest.QuestId;
            }
            foreach (var storyQuest in episode)
            {
                foreach (var requirement in questCollection.FindQuestById(storyQuest.QuestId).Requirements)
                {
                    var required = GetStoryQuestByQuestId(int.Parse(requirement));
                    if (required != null && required.EpisodeNo == episode.Key)
                        graph.Add(required, storyQuest);
                }
            }
            EpisodeQuestGraphs[episode.Key] = graph;
        }
    }
}
