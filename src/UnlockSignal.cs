/// <summary>
/// Fired when something is unlocked.
/// </summary>
public class UnlockSignal
{
}
