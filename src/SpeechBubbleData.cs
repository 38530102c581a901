using System;

/// <summary>
/// One line of a speech bubble group: who says it, its text key and how long it shows (0 until
/// tapped).
/// </summary>
[Serializable]
public class SpeechBubbleData
{
    public string SpeakerId;
    public string Text;
    public float Duration;
}
