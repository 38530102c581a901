/// <summary>
/// Fired by UnlimitedTypeManager when a period of unlimited use is finished.
/// </summary>
public class UnlimitedTypeFinishedSignal
{
}
