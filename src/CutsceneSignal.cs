/// <summary>
/// Event payload fired by CutsceneManager: true when a cutscene starts, false once it settles.
/// </summary>
public class CutsceneSignal
{
    public bool IsStarted;

    public CutsceneSignal(bool isStarted)
    {
        IsStarted = isStarted;
    }
}
