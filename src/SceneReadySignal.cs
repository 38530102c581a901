/// <summary>
/// Fired when a scene has finished loading and its managers are ready, so the game can go on.
/// </summary>
public class SceneReadySignal
{
}
