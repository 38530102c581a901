using com.calnero.managers;

/// <summary>
/// Keeps what the player has unlocked.
/// </summary>
public class UnlockManager : ZenjectBaseManager<UnlockManager>
{
}
