using System.Collections.Generic;
using FluxCore.DataGenerator;

public partial class DataConflictController : IDataConflictController
{
    /// <summary>
    /// Reports a conflict only when the cloud save is ahead: a higher level, a later area, or a
    /// later episode in the same area. Missing sections are skipped.
    /// </summary>
    public bool HasConflict(Dictionary<string, SerializableData> currentData, Dictionary<string, SerializableData> cloudData)
    {
        var currentCommon = GetData<FluxCommonData>(currentData, "Common");
        var cloudCommon = GetData<FluxCommonData>(cloudData, "Common");

        if (currentCommon != null && cloudCommon != null && currentCommon.Level < cloudCommon.Level)
        {
            return true;
        }

        // Compare episodic quests
        var currentQuests = GetData<FluxEpisodicQuestsData>(currentData, "EpisodicQuests");
        var cloudQuests = GetData<FluxEpisodicQuestsData>(cloudData, "EpisodicQuests");

        if (currentQuests != null && cloudQuests != null)
        {
            if (currentQuests.ActiveAreaNo < cloudQuests.ActiveAreaNo)
            {
                return true;
            }
            else if (currentQuests.ActiveAreaNo == cloudQuests.ActiveAreaNo && currentQuests.ActiveEpisodeNo < cloudQuests.ActiveEpisodeNo)
            {
                return true;
            }
        }
        
        // No conflicts
        return false;
    }
}
