using System;
using System.Collections.Generic;

/// <summary>
/// What a popup is shown with: a name (the key a popup hides characters under; the popup's type
/// name when none is given), the callback the popup runs when it is done, free parameters, and
/// the priority of its place in the queue.
/// </summary>
public class PopupData
{
    public string Name;
    public Action Callback;
    public List<object> Parameters;
    public int QueuePriority;

    public PopupData(Action callback = null, List<object> quickParameters = null) : this(null, callback, quickParameters)
    {
    }

    public PopupData(string name, Action callback, List<object> quickParameters)
    {
        Name = name;
        Callback = callback;
        Parameters = quickParameters ?? new List<object>();
    }
}
