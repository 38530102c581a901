/*
 * Keeps the ids of finished cutscenes in a list without duplicates, which callers query to see
 * whether a cutscene has already played.
 */
using System.Collections.Generic;

public class CutsceneProgressInfo
{
    public List<int> completedCutsceneList = new List<int>();

    public void AddCompletedCutscene(int cutsceneId)
    {
        // An id that is already recorded is ignored, so each id appears once.
        if (completedCutsceneList.Contains(cutsceneId))
        {
            return;
        }

        completedCutsceneList.Add(cutsceneId);
    }

    public bool IsCutsceneCompleted(int cutsceneId)
    {
        return completedCutsceneList.Contains(cutsceneId);
    }
}
