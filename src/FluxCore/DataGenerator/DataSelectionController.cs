using System;
using System.Collections.Generic;
using UnityEngine;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Lets the player choose between the local and the cloud save when they conflict, through
    /// DataManager.DataSelectionFunction (the conflict popup). With nobody to ask, the local save
    /// is kept, as closing the popup does.
    /// </summary>
    public class DataSelectionController : MonoBehaviour
    {
        public void Select(Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> cloud, Action<bool> choose)
        {
            LogManager.sendLogWarningEvent("Local and cloud data conflict", LogPriority.HIGH, nameof(DataSelectionController), nameof(Select));
            if (DataManager.DataSelectionFunction != null)
                DataManager.DataSelectionFunction(local, cloud, choose);
            else
                choose(true);
        }
    }
}
