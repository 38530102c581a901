/*
 * Sets up asset bundle loading. It installs the bundle manager's own bindings, an asset loader
 * given the argument "collections", and the manager settings. It also adds a download confirmation
 * factory that yields DownloadConfirmAlways, and a requirement controller that only
 * AssetBundleManager receives.
 */
using UnityEngine;
using Zenject;
using Calnero.AssetBundles.ConditionalLoader.Installer;
using Calnero.AssetBundles.ConditionalLoader;
using com.calnero.requirements;
using com.calnero.core.assetloader;
using System.Collections.Generic;

namespace PuzzleCafe.Installer
{
    public class AssetBundleInstaller : MonoInstaller<AssetBundleInstaller>
    {
        #region Editor Variables
        public AssetBundleManagerSettings BundleSettings;
        #endregion

        public override void InstallBindings()
        {
            AssetBundleManagerInstaller.Install(Container);
            Container.Bind<IAssetLoader>().To<Calnero.AssetBundles.ConditionalLoader.AssetLoader>().AsSingle().WithArguments("collections");
            // This runs before the settings are bound, so everything injected with them sees the
            // overwritten cache limit and variant list, not the inspector values.
            UpdateSettings(ref BundleSettings);
            Container.Bind<AssetBundleManagerSettings>().FromInstance(BundleSettings);
            Container.BindFactory<DownloadInfo, IDownloadConfirm, DownloadConfirmFactory>().To<DownloadConfirmAlways>();
            Container.Bind<IRequirementController>().To<BundleRequirementController>().AsSingle().WhenInjectedInto<AssetBundleManager>();
            Container.BindInterfacesAndSelfTo<DownloadListener>().AsSingle().NonLazy();
        }

        private void UpdateSettings(ref AssetBundleManagerSettings settings)
        {
            settings.ClearCacheVersionLimit = "1.14.0";
            settings.ActiveVariants = new List<string>() { "etc1", "standard" };
        }
    }
}
