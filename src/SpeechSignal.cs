/// <summary>
/// Fired when a dialog window shows a speech.
/// </summary>
public class SpeechSignal
{
    public Speech Speech;

    public SpeechSignal(Speech speech)
    {
        Speech = speech;
    }
}
