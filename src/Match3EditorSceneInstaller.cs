/*
 * Scene installer whose InstallBindings adds nothing to the container.
 */
using Zenject;

public class Match3EditorSceneInstaller : MonoInstaller<Match3EditorSceneInstaller> {
    public Match3EditorSceneInstaller ()
    {
    }

    public override void InstallBindings()
    {
    }
}
