using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every speech bubble group, read from the "SpeechBubbles" collection.
/// </summary>
public class SpeechBalloonCollection : ScriptableObject
{
    public List<SpeechBubble> SpeechBubbles = new List<SpeechBubble>();
}
