using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Quests" section: active quests with their task states, and completed quests.</summary>
    public class FluxQuestsData : SerializableData
    {
        /// <summary>Task states per active quest id.</summary>
        public Dictionary<string, List<int>> Quests = new Dictionary<string, List<int>>();
        /// <summary>Completion time in server seconds per completed quest id.</summary>
        public Dictionary<string, long> CompletedQuests = new Dictionary<string, long>();
    }
}
