/*
 * Binds the services the cutscene test scene needs into the Zenject container: the cutscene and
 * dialog installers first, then managers and helpers as singletons, plus three signal
 * declarations.
 */
using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;
using com.calnero.puzzlecafe;
using PuzzleCafe.Installer;
using com.calnero.puzzlecafe.TestScene;
using Zenject;


public class CutsceneTestSceneInstaller : MonoInstaller<MainSceneInstaller>
{
    public override void InstallBindings()
    {
        CutsceneInstaller.Install(Container);
        DialogInstaller.Install(Container);
        
        // FromNewComponentOnNewGameObject creates a fresh GameObject holding the component;
        // NonLazy builds it when the container starts instead of on first injection.
        Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<CharacterManager>().AsSingle().NonLazy();
        Container.Bind<SeatingManager>().AsSingle().NonLazy();
        Container.Bind<CustomerGroupManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        // AreaLoader is bound under every interface it implements as well as under its own type.
        Container.BindInterfacesAndSelfTo<AreaLoader>().AsSingle().NonLazy();
        Container.Bind<LocatorLoader>().AsSingle().NonLazy();
        Container.Bind<TaskIconProvider>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        
        Container.DeclareSignal<SkinSelectionSignal>();
        Container.DeclareSignal<NameEnterSignal>();
        Container.DeclareSignal<PetNameEnterSignal>();
        Container.Bind<SkinSelectionHelper>().AsSingle().NonLazy();
        Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        
        // Without NonLazy, the atlas manager is created only when something first asks for it.
        Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<NewspaperAtlasListener>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<LoadingManager>().AsSingle().NonLazy();
        
        Container.Bind<ExtendedQuestManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<ItemInteractionManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
    }   
}
