/*
 * Registers four area managers as single instances, each on its own new GameObject and created
 * when the container starts. It also registers a factory that takes a GameObject and builds a
 * sprite item animation helper.
 */
using UnityEngine;
using Zenject;

public class AreaInstaller : Installer<AreaInstaller>
{
    #region Installer
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<AreaDataManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<ItemDataManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<SkinInfoManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

        // The factory takes a GameObject parameter and hands creation to ComponentFactory.
        Container.BindFactory<GameObject, SpriteItemVisualAnimationHelper, SpriteItemVisualAnimationHelper.Factory>().FromFactory<ComponentFactory<SpriteItemVisualAnimationHelper>>();
    }   
    #endregion
}
