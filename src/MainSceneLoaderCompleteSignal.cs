/// <summary>
/// Fired once MainSceneLoader has finished setting up the main scene.
/// </summary>
public class MainSceneLoaderCompleteSignal
{
}
