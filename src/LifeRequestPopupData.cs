/*
 * Popup data that carries the send-or-ask mode for LifeRequestPopup, along with the base callback
 * and quick parameters.
 */
using System;
using System.Collections.Generic;

public class LifeRequestPopupData : PopupData
{
    public bool IsSend;

    public LifeRequestPopupData(bool isSend, Action callback = null, List<object> quickParameters = null) : 
        base(callback, quickParameters)
    {
        IsSend = isSend;
    }
}
