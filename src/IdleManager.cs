using com.calnero.managers;

/// <summary>
/// Finds the idle cutscenes characters play between story scenes.
/// </summary>
public class IdleManager : ZenjectBaseManager<IdleManager>
{
}
