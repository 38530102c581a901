using System;
using System.Collections.Generic;

/// <summary>
/// Data of PetNameEnterPopup: whether the pet is named for the first time (from the story) or
/// renamed from the settings.
/// </summary>
public class PetNameEnterPopupData : PopupData
{
    public bool isFirstTime;

    public PetNameEnterPopupData(bool isFirstTime, Action callback = null, List<object> quickParameters = null) : base(callback, quickParameters)
    {
        this.isFirstTime = isFirstTime;
    }
}
