/*
 * Keeps a list of cutscene records plus a name index that is rebuilt on each deserialization; name
 * lookups go through the index, while id lookups scan the list and return the first match or null.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class CutsceneDataCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<CutsceneData> Cutscenes = new List<CutsceneData>();
    /// <summary>
    /// The ordinal comparer makes name lookups exact and case-sensitive; the index is rebuilt only
    /// in OnAfterDeserialize, so later edits to Cutscenes are not reflected in it.
    /// </summary>
    private Dictionary<string, CutsceneData> _cutsceneLookup = new Dictionary<string, CutsceneData>(StringComparer.Ordinal);

    public CutsceneData GetCutsceneDataByName(string cutsceneName)
    {
        CutsceneData cd;
        _cutsceneLookup.TryGetValue(cutsceneName, out cd);
        return cd;
    }

    public CutsceneData GetCutsceneDataById(int id)
    {
        return Cutscenes.Find(c => c.id == id);
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        _cutsceneLookup.Clear();
        for (int i = 0; i < Cutscenes.Count; i++)
        {
            // When two records share a name, the first stays indexed and later ones are only
            // logged.
            if (_cutsceneLookup.ContainsKey(Cutscenes[i].name))
            {
                Debug.LogError("Cutscene --> Same Key -->" + Cutscenes[i].name);
            }
            else
            {
                _cutsceneLookup.Add(Cutscenes[i].name, Cutscenes[i]);
            }
        }
    }
    
    //DEBUG
    [Button()]
    public void SendToUpdater()
    {
        Debug.Log("Start");
        // Constructing the updater runs its migration over this collection at once; the instance
        // itself is not kept.
        var updater = new CutsceneDataUpdater(this);
        Debug.Log("Done");
    }
}
