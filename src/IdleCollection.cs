/*
 * A Unity asset holding a list of idle entries; each links a character to a cutscene with weight,
 * priority, quest id lists and a mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdleCollection : ScriptableObject
{
    public List<IdleData> Idles;
}

[System.Serializable]
public class IdleData : IWeighted, IPrioritised
{
    public int Id;
    public int CharacterId;
    public string CutsceneName;
    public int Weight;
    public int Priority;

    public List<int> QuestRequirements;
    public List<int> QuestNotCompleteRequirements;
    
    public IdleMode IdleMode;

    /// <summary>
    /// Returns the stored field unchanged.
    /// </summary>
    public int GetWeight() {
        return Weight;
    }

    public int GetPriority() {
        return Priority;
    }
}
