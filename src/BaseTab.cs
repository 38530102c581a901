using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab of the tasks popup. The popup finds it by its object name, shows it when its Toggle is
/// turned on and switches its taps off and on together with the popup's own.
/// </summary>
public class BaseTab : MonoBehaviour
{
    public Toggle Toggle;

    /// <summary>
    /// Told when the player opens the tab by its toggle, not when the popup opens on it.
    /// </summary>
    public virtual void OnOpenedByTabClick()
    {
    }

    /// <summary>
    /// Every control of the tab takes taps only while value is true.
    /// </summary>
    public virtual void SetInteraction(bool value)
    {
        foreach (var selectable in GetComponentsInChildren<Selectable>(true))
        {
            selectable.interactable = value;
        }
    }
}
