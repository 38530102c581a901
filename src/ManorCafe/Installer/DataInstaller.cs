/*
 * Wires up save data: one local and one cloud IDataStorage, each with load and sync switches taken
 * from the inspector settings, plus a disk dependency and the sync, conflict, selection,
 * validation and manager objects. Consumers ask for a storage by the id "Local" or "Cloud" rather
 * than by bare type. NonLazy bindings are built when the container starts, not on first request.
 */
using UnityEngine;
using Zenject;
using FluxCore.DataGenerator;
using com.calnero.puzzlecafe.manager;

namespace ManorCafe.Installer
{
    public class DataInstaller : MonoInstaller<DataInstaller>
    {
        #region Editor Variables
        public DataSettings Settings;
        #endregion

        #region Installer
        public override void InstallBindings()
        {
            // The ids EnableLoad and EnableSync are bound twice. WhenInjectedInto limits each pair
            // to one storage class, so the local and cloud flags never clash.
            Container.Bind<bool>().WithId("EnableLoad").FromInstance(Settings.EnableLocalLoad).WhenInjectedInto<LocalDataStorage>();
            Container.Bind<bool>().WithId("EnableSync").FromInstance(Settings.EnableLocalSync).WhenInjectedInto<LocalDataStorage>();
            Container.Bind<IDataStorage>().WithId("Local").To<LocalDataStorage>().AsSingle().NonLazy();

            Container.Bind<bool>().WithId("EnableLoad").FromInstance(Settings.EnableCloudLoad).WhenInjectedInto<CloudDataStorage>();
            Container.Bind<bool>().WithId("EnableSync").FromInstance(Settings.EnableCloudSync).WhenInjectedInto<CloudDataStorage>();
            Container.Bind<IDataStorage>().WithId("Cloud").To<CloudDataStorage>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<DataDiskDependency>().AsSingle();
            // FromResolve reuses the single DataDiskDependency bound above, so the
            // DataManager-tagged IDependency is that same instance.
            Container.Bind<IDependency>().WithId("DataManager").To<DataDiskDependency>().FromResolve();

            Container.BindInterfacesAndSelfTo<DataSyncChecker>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DataLogGenerator>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DataConflictController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DataSelectionController>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DataValidation>().AsSingle().NonLazy();
            Container.Bind<OfflineConflictResolver>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DataManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        }
        #endregion
    }
}
