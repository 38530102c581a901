/*
 * Scene installer whose InstallBindings adds nothing to the container.
 */
using Zenject;

public class LevelTestMapSceneInstaller : MonoInstaller<LevelTestMapSceneInstaller> {
    public LevelTestMapSceneInstaller ()
    {
    }

    public override void InstallBindings()
    {
    }
}
