/// <summary>
/// Fired when the loading screen's closing animation has ended.
/// </summary>
public class LoadingSceneAnimationFinishedSignal
{
}
