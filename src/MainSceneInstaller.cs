/*
 * Fills the main scene's Zenject container. It first runs the cutscene and dialog installers
 * against the same container, then binds each manager and listener as one shared instance. Every
 * binding here is NonLazy, so each object is built when the container starts rather than on first
 * injection. Bindings marked FromNewComponentOnNewGameObject get a fresh GameObject to host the
 * component.
 */
using UnityEngine;
using Zenject;
using com.calnero.puzzlecafe;

public class MainSceneInstaller : MonoInstaller<MainSceneInstaller>
{

    public override void InstallBindings()
    {
        // Static installers add their bindings straight into this scene container, so their types
        // resolve alongside the ones below.
        PuzzleCafe.Installer.CutsceneInstaller.Install(Container);
        DialogInstaller.Install(Container);
        
        // BindInterfacesAndSelfTo also registers every interface the type implements, so Zenject
        // hooks such as IInitializable reach it.
        Container
            .BindInterfacesAndSelfTo<CustomerManager>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<CharacterManager>()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<SeatingManager>()
            .AsSingle()
            .NonLazy();


        Container
            .BindInterfacesAndSelfTo<CustomerGroupManager>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<ItemInteractionManager>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<ItemInteractionCutsceneListener>()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<OfflineConflictCutsceneListener>()
            .AsSingle()
            .NonLazy();
        
        Container
            .BindInterfacesAndSelfTo<ItemDataManager>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();
        
        Container
            .BindInterfacesAndSelfTo<AreaLoader>()
            .AsSingle()
            .NonLazy();

        // Plain Bind registers only the LocatorLoader type itself, not any interface it
        // implements.
        Container
            .Bind<LocatorLoader>()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<TournamentSignalListener>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();
        
        // The signal is declared in this scene container, so only objects resolved from this
        // container or its subcontainers can fire or subscribe to it.
        Container.DeclareSignal<SkinSelectionSignal>();
        
        Container
            .Bind<SkinSelectionHelper>()
            .AsSingle()
            .NonLazy();
        
        // Bound by its own type only, so any interfaces it implements are not registered.
        Container
            .Bind<SkinSelectionUIHelper>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();

        Container
            .BindInterfacesAndSelfTo<ExtendedQuestManager>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();
        
        Container
            .Bind<TaskIconProvider>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();
        
        Container
            .BindInterfacesAndSelfTo<NewspaperAtlasListener>()
            .FromNewComponentOnNewGameObject()
            .AsSingle()
            .NonLazy();
    }
}
