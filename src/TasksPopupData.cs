/*
 * Carries the name of the tab TasksPopup opens on and an optional food id, and passes the callback
 * and extra parameters on to PopupData.
 */
using System;
using System.Collections.Generic;

public class TasksPopupData : PopupData
{
    public string StartFrom;

    public int? UnlockFoodId;

    public TasksPopupData(string startFrom, int? unlockFoodId = null, Action callback = null, List<object> quickParameters = null) : base(callback, quickParameters)
    {
        StartFrom = startFrom;
        UnlockFoodId = unlockFoodId;
    }
}
