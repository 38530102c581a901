using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Lets the player choose between the local and the cloud save when they conflict, through
    /// DataManager.DataSelectionFunction (the conflict popup). With nobody to ask, the local save
    /// is kept, as closing the popup does. The question waits one frame, so that the game's
    /// listeners, which subscribe on their Start, are there to hear it.
    /// </summary>
    public class DataSelectionController : MonoBehaviour
    {
        public void Select(Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> cloud, Action<bool> choose)
        {
            LogManager.sendLogWarningEvent("Local and cloud data conflict", LogPriority.HIGH, nameof(DataSelectionController), nameof(Select));
            StartCoroutine(Ask(local, cloud, choose));
        }

        private IEnumerator Ask(Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> cloud, Action<bool> choose)
        {
            yield return null;
            if (DataManager.DataSelectionFunction != null)
                DataManager.DataSelectionFunction(local, cloud, choose);
            else
                choose(true);
        }
    }
}
