using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every dialog, read from the "Dialogues" collection.
/// </summary>
public class DialogCollection : ScriptableObject
{
    public List<Dialog> Dialogs = new List<Dialog>();

    public Dialog GetDialogById(string id)
    {
        return Dialogs.Find(d => d.id == id);
    }
}
