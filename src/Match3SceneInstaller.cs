/*
 * Binds the Match3 scene's tutorials and the factory that builds them.
 */
using FluxCore;
using UnityEngine;
using Zenject;
using Match3;

public class Match3SceneInstaller : MonoInstaller<Match3SceneInstaller> {

    public override void InstallBindings()
    {
        // Convention binding: each ITutorial-derived type found gets a new instance per injection.
        Container.Bind(x => x
                .AllTypes()
                .DerivingFrom<ITutorial>())
            .AsTransient();

        Container
            .Bind<TutorialFactory>()
            .AsSingle();
    }
}
