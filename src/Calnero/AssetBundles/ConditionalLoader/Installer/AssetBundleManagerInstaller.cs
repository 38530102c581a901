using Zenject;

namespace Calnero.AssetBundles.ConditionalLoader.Installer
{
    /// <summary>
    /// Binds the bundle manager for the whole app and declares its status signal.
    /// </summary>
    public class AssetBundleManagerInstaller : Installer<AssetBundleManagerInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<AssetBundleManager.StatusInfo>();
            Container.Bind<AssetBundleManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        }
    }
}
