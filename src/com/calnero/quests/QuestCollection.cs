using System.Collections.Generic;
using UnityEngine;

namespace com.calnero.quests
{
    /// <summary>
    /// Every quest of the game, read from the "Quests" collection.
    /// </summary>
    public class QuestCollection : ScriptableObject
    {
        public List<Quest> QuestList = new List<Quest>();

        public Quest FindQuestById(int id)
        {
            return QuestList.Find(q => q.Id == id);
        }
    }
}
