/*
 * Relays the event system's select event on this object to an optional assigned callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectDetector : MonoBehaviour, ISelectHandler
{
    public Action OnSelectAction;

    public void OnSelect(BaseEventData eventData)
    {
        // Selecting with no callback assigned does nothing.
        if (OnSelectAction != null)
            OnSelectAction();
    }
}
