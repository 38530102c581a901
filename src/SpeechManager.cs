using com.calnero.managers;

/// <summary>
/// Holds the speech bubble groups characters say.
/// </summary>
public class SpeechManager : ZenjectBaseManager<SpeechManager>
{
}
