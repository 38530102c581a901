/*
 * Stores one cutscene's serializable record, descriptive text fields plus an ordered list of
 * command entries, and validates that list. Duplicate command ids are reported only when some
 * command declares requirements. The requirement graph is checked by repeatedly settling commands
 * whose requirements are all settled, until a pass makes no progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;

[Serializable]
public class CutsceneData
{
    public int id;
    public string name;
    public string owner = "jdoe";
    public string type = "master";
    public string episode = String.Empty;
    public string items = String.Empty;
    
    public string task = String.Empty;
    public string comment = String.Empty;
    public string note = String.Empty;
    public string status = "1";

    public List<CutsceneCommandData> data = new List<CutsceneCommandData>();

    public CutsceneData()
    {
    }

    public CutsceneData(int id, string name)
    {
        this.id = id;
        this.name = name;
    }

    public CutsceneData(int id, string name, string owner, string type, string episode, string items = "",
        string task = "", string comment = "", string note = "")
    {
        this.id = id;
        this.name = name;
        this.owner = owner;
        this.type = type;
        this.episode = episode;
        this.items = items;
        this.task = task;
        this.comment = comment;
        this.note = note;
    }

    public CutsceneData(string name, string owner, string type, string episode, string items = "",
        string task = "", string comment = "", string note = "")
    {
        this.name = name;
        this.owner = owner;
        this.type = type;
        this.episode = episode;
        this.items = items;
        this.task = task;
        this.comment = comment;
        this.note = note;
    }

    public bool HasDuplicateIdsWithRequirements()
    {
        if (IsUsesRequirements())
        {
            return HasDuplicateIds();
        }

        return false;
    }

    public bool HasDuplicateIds()
    {
        // Compares the number of distinct ids with the entry count: ids 1, 2, 2 give 2 against 3,
        // so the result is true; an empty list gives false.
        var isDistinct = data.Select(commandData => commandData.id).Distinct().Count() == data.Count;
        return !isDistinct;
    }

    bool IsUsesRequirements()
    {
        return data.Any(cd => cd.GetRequirementList().Count > 0);
    }

    //Engelleyici dependency var
    public bool HasInvalidRequirements()
    {
        // Ids of settled commands; a command settles once every one of its requirement ids is in
        // this list.
        List<int> handledIdList = new List<int>();
        List<CutsceneCommandData> tempList = data.ToList(); //shallow copy
        var lastUnhandled = tempList.Count;
        while (tempList.Count > 0)
        {
            // Going backwards keeps indices valid across RemoveAt and lets a command settle in the
            // same pass as a later-indexed one it needs: with A (id 1, requires 2) at index 0 and
            // B (id 2, no requirements) at index 1, B settles first, then A, and one pass empties
            // the list.
            for (int i = tempList.Count - 1; i >= 0; i--)
            {
                //Denetleme yap
                var anyElementIsNotHandled = tempList[i].requirements.Except(handledIdList).Any();
                if (!anyElementIsNotHandled)
                {
                    handledIdList.Add(tempList[i].id);
                    tempList.RemoveAt(i);
                }
            }

            //Engellendiysek cik
            if (lastUnhandled == tempList.Count)
            {
                return true;
            }

            lastUnhandled = tempList.Count;
        }

        return false;
    }

    public override string ToString()
    {
        return name;
    }
}
