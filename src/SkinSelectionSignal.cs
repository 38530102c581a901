/// <summary>
/// Fired when skin selection is entered or left, telling whether a cutscene is playing.
/// </summary>
public class SkinSelectionSignal
{
    public bool IsInSelectionMode;
    public bool IsCutscenePlaying;

    public SkinSelectionSignal(bool isInSelectionMode, bool isCutscenePlaying)
    {
        IsInSelectionMode = isInSelectionMode;
        IsCutscenePlaying = isCutscenePlaying;
    }
}
