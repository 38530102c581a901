/*
 * Registers validators and log-extra generators with the injected DataManager under the section
 * names "Common", "Inventory" and "Quests". Validators decide whether a section's data is
 * acceptable. Generators build extra log fields that compare the local and server copies of a
 * section. Initialize needs DataManager to be injected first, and DataManager, not this class,
 * calls the registered delegates. Each generator casts both inputs to its section's type and
 * returns one sub-dictionary per side, left empty when that side is null or of another type.
 */
using Zenject;
using System;
using System.Collections.Generic;
using FluxCore.DataGenerator;
using System.Linq;

public class DataValidation : IInitializable
{
    [Inject] public DataManager DataManager;
    /// <summary>
    /// Zenject calls this as an IInitializable. Quests gets only a log generator, not a validator.
    /// </summary>
    public void Initialize()
    {
        DataManager.AddValidationFunction("Common", CommonValidator);
        DataManager.AddValidationFunction("Inventory", InventoryValidator);

        DataManager.AddLogExtraFunction("Common", CommonExtraGenerator);
        DataManager.AddLogExtraFunction("Quests", QuestsExtraGenerator);
        DataManager.AddLogExtraFunction("Inventory", InventoryExtraGenerator);
    }


    /// <summary>
    /// Example with only a local inventory: the result is {"localInventory": {Booster, Score},
    /// "serverInventory": {}}, so a missing side still appears as an empty entry.
    /// </summary>
    private Dictionary<string, object> InventoryExtraGenerator(SerializableData local, SerializableData server)
    {
        FluxInventoryData localInventory = local as FluxInventoryData;
        FluxInventoryData serverInventory = server as FluxInventoryData;

        Dictionary<string, object> localGenerated = new Dictionary<string, object>();
        Dictionary<string, object> serverGenerated = new Dictionary<string, object>();

        if (localInventory != null)
        {
            localGenerated.Add("Booster", localInventory.Booster);
            localGenerated.Add("Score", localInventory.Score);
        }
        if (serverInventory != null)
        {
            serverGenerated.Add("Booster", serverInventory.Booster);
            serverGenerated.Add("Score", serverInventory.Score);
        }
        Dictionary<string, object> extraDictionary = new Dictionary<string, object>
        {
            { "localInventory" , localGenerated},
            { "serverInventory" , serverGenerated}
        };
        return extraDictionary;
    }

    private Dictionary<string, object> QuestsExtraGenerator(SerializableData local, SerializableData server)
    {
        FluxQuestsData localQuest = local as FluxQuestsData;
        FluxQuestsData serverQuest = server as FluxQuestsData;

        Dictionary<string, object> localGenerated = new Dictionary<string, object>();
        Dictionary<string, object> serverGenerated = new Dictionary<string, object>();

        if (localQuest != null)
        {
            // Select is lazy, so the logged value is a query over the quests' keys. It is
            // evaluated only when enumerated, and it reflects the collection at that moment.
            localGenerated.Add("ActiveQuests", localQuest.Quests.Select(q => q.Key));
            localGenerated.Add("CompletedQuestCount", localQuest.CompletedQuests.Count);
        }
        if (serverQuest != null)
        {
            serverGenerated.Add("ActiveQuests", serverQuest.Quests.Select(q => q.Key));
            serverGenerated.Add("CompletedQuestCount", serverQuest.CompletedQuests.Count);
        }
        Dictionary<string, object> extraDictionary = new Dictionary<string, object>
        {
            { "localQuest" , localGenerated},
            { "serverQuest" , serverGenerated}
        };
        return extraDictionary;
    }

    /// <summary>
    /// Follows the same two-sided shape as the other generators, under the keys "localCommon" and
    /// "serverCommon". The two sides add keys in a different order, but dictionary lookups do not
    /// depend on it.
    /// </summary>
    private Dictionary<string, object> CommonExtraGenerator(SerializableData local, SerializableData server)
    {
        FluxCommonData localCommon = local as FluxCommonData;
        FluxCommonData serverCommon = server as FluxCommonData;

        Dictionary<string, object> localGenerated = new Dictionary<string, object>();
        Dictionary<string, object> serverGenerated = new Dictionary<string, object>();

        if (localCommon != null)
        {
            localGenerated.Add("LastUpdateTime", localCommon.LastUpdateTime);
            localGenerated.Add("Level", localCommon.Level);
            localGenerated.Add("Name", localCommon.Name);
            localGenerated.Add("LastDevice", localCommon.LastDevice);
        }
        if (serverCommon != null)
        {
            serverGenerated.Add("LastUpdateTime", serverCommon.LastUpdateTime);
            serverGenerated.Add("Name", serverCommon.Name);
            serverGenerated.Add("Level", serverCommon.Level);
            serverGenerated.Add("LastDevice", serverCommon.LastDevice);
        }
        Dictionary<string, object> extraDictionary = new Dictionary<string, object>
        {
            { "localCommon" , localGenerated},
            { "serverCommon" , serverGenerated}
        };
        return extraDictionary;
    }

    /// <summary>
    /// Accepts the Common section only when Level is above zero. For example, Level 1 passes and
    /// Level 0 fails.
    /// </summary>
    private bool CommonValidator(SerializableData data)
    {
        FluxCommonData myData = data as FluxCommonData;
        return myData.Level > 0;
    }

    /// <summary>
    /// Accepts the Inventory section only when Score exists and holds at least one entry. The null
    /// check runs first, so Count is never read on a null Score.
    /// </summary>
    private bool InventoryValidator(SerializableData data)
    {
        FluxInventoryData myData = data as FluxInventoryData;
        return myData.Score != null && myData.Score.Count > 0;
    }
}
