/// <summary>
/// Fired with true when a dialog starts and false when it ends.
/// </summary>
public class DialogSignal
{
    public bool IsStarted;

    public DialogSignal(bool isStarted)
    {
        IsStarted = isStarted;
    }
}
