/*
 * Migrates cutscene command data using edit tables keyed by command name. Constructing an instance
 * immediately walks every cutscene of the given collection. For each command whose name appears in
 * DeletedParameters, it removes the parameter keys listed for that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CutsceneDataUpdater
{
    public List<string> DeletedCommands = new List<string>()
    {
        "CharacterKeepAfterCutscene",
        "NewTaskIntroduce",
        "SetItemVisualState",
        "StartFoodUnlockProcess"
    };

    /// <summary>
    /// Keys are command names; the values are their new names.
    /// </summary>
    public Dictionary<string, string> RenamedCommands = new Dictionary<string, string>()
    {
        {"StartFoodUnlockProcess", "FoodUnlock"}
    };

    /// <summary>
    /// Keys are command names; each value lists the parameter keys to remove from commands with
    /// that name.
    /// </summary>
    public Dictionary<string, string[]> DeletedParameters = new Dictionary<string, string[]>()
    {
        {"CharacterCreateAndSet", new[] {"RotationX", "RotationZ"}}
    };

    /// <summary>
    /// The collection whose cutscene records the constructor edits in place.
    /// </summary>
    private CutsceneDataCollection CutsceneDataCollection;

    public CutsceneDataUpdater(CutsceneDataCollection cutsceneDataCollection)
    {
        this.CutsceneDataCollection = cutsceneDataCollection;
        // Edits apply directly to the records the collection holds, so the collection object
        // carries the changes afterwards.
        foreach (var cutsceneData in this.CutsceneDataCollection.Cutscenes)
        {
            DeleteParameters(cutsceneData);
        }
    }

    void DeleteParameters(CutsceneData cutsceneData)
    {
        for (int j = 0; j < cutsceneData.data.Count; j++)
        {
            // Commands are matched by exact command name; commands not in the table are left
            // unchanged.
            if (DeletedParameters.ContainsKey(cutsceneData.data[j].commandName))
            {
                // Logs each matched command name, then each parameter key removed from it.
                Debug.Log(cutsceneData.data[j].commandName);
                var deletedParams = DeletedParameters[cutsceneData.data[j].commandName];
                foreach (var deletedParam in deletedParams)
                {
                    Debug.Log(deletedParam);
                    cutsceneData.data[j].parameters.Remove(deletedParam);
                }
            }
        }
    }

    void RenameCommands(CutsceneData cutsceneData)
    {
        for (int j = 0; j < cutsceneData.data.Count; j++)
        {
            if (RenamedCommands.ContainsKey(cutsceneData.data[j].commandName))
            {
                Debug.Log(cutsceneData.data[j].commandName);
                cutsceneData.data[j].commandName = RenamedCommands[cutsceneData.data[j].commandName];
            }
        }
    }

    void DeleteDeletedCutsceneCommands(CutsceneData cutsceneData)
    {
        for (int j = 0; j < cutsceneData.data.Count; j++)
        {
            if (DeletedCommands.Contains(cutsceneData.data[j].commandName))
            {
                //Delete from list
                Debug.Log(cutsceneData.data[j].commandName);
                var deletedCommand = cutsceneData.data[j];
                cutsceneData.data.RemoveAt(j);
                j--;

                //replace next dependencies with it 
                foreach (var cutsceneCommandData in cutsceneData.data)
                {
                    //he is dependent on deleted command move his dependency
                    if (cutsceneCommandData.requirements.Contains(deletedCommand.id))
                    {
                        //remove deleted one
                        cutsceneCommandData.requirements.RemoveAll(a => a == deletedCommand.id);
                        //add deleted commands dependency to list
                        cutsceneCommandData.requirements.AddRange(deletedCommand.requirements);
                        //remove duplicates
                        cutsceneCommandData.requirements =
                            cutsceneCommandData.requirements.Distinct().ToList();
                    }
                }
            }
        }
    }
}
