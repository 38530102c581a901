using System;
using System.Collections.Generic;

/// <summary>
/// One line of a dialog: who says it, the text key, and whether it is spoken over the phone.
/// </summary>
[Serializable]
public class Speech
{
    public List<Speaker> speakersList = new List<Speaker>();
    public string text;
    public bool IsPhoneActive;
}
