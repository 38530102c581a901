using System;
using System.Collections.Generic;

namespace com.calnero.quests
{
    /// <summary>
    /// The quests the player has been offered so far, in the order they came.
    /// </summary>
    public class ActiveQuestCollection
    {
        public List<ActiveQuest> ActiveQuestList = new List<ActiveQuest>();

        public ActiveQuest FindQuestById(int id)
        {
            return ActiveQuestList.Find(q => q.Id == id);
        }

        public List<ActiveQuest> GetActiveQuests(Predicate<ActiveQuest> filter)
        {
            return ActiveQuestList.FindAll(filter);
        }
    }
}
