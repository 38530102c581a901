using System;
using System.Collections.Generic;

/// <summary>
/// A named group of speech bubbles said one after another, with its type and speaker.
/// </summary>
[Serializable]
public class SpeechBubble
{
    public string Name;
    public SpeechBubbleType Type;
    public string SpeakerId;
    public List<SpeechBubbleData> SpeechBubbleData = new List<SpeechBubbleData>();
}
