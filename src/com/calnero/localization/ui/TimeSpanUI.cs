using System;
using TMPro;
using UnityEngine;

namespace com.calnero.localization.ui
{
    /// <summary>
    /// Shows a length of time on the text beside it: days and hours, hours and minutes, or
    /// minutes and seconds under an hour.
    /// </summary>
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TimeSpanUI : MonoBehaviour
    {
        public void SetTimeSpan(TimeSpan timeSpan)
        {
            GetComponent<TextMeshProUGUI>().text = timeSpan.Days > 0 ? timeSpan.Days + "d " + timeSpan.Hours + "h"
                : timeSpan.Hours > 0 ? timeSpan.Hours + "h " + timeSpan.Minutes + "m"
                : timeSpan.ToString(@"mm\:ss");
        }
    }
}
