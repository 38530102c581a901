using System;
using System.Collections;
using com.calnero.managers;

/// <summary>
/// Holds the speech bubble groups characters say.
/// </summary>
public class SpeechManager : ZenjectBaseManager<SpeechManager>
{
    private SpeechBalloonCollection _collection;

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<SpeechBalloonCollection>("SpeechBubbles", collection => { _collection = collection; });
        yield return WaitForAssets();
    }

    public SpeechBubble FindGroup(string groupName)
    {
        return _collection.SpeechBubbles.Find(group => group.Name == groupName);
    }

    /// <summary>
    /// A random group among those that match; null when none does.
    /// </summary>
    public SpeechBubble FindRandomGroup(Predicate<SpeechBubble> match)
    {
        return _collection.SpeechBubbles.FindAll(match).GetRandomElement();
    }

    public SpeechBubble FindRandomGroupByType(SpeechBubbleType type)
    {
        return FindRandomGroup(group => group.Type == type);
    }
}
