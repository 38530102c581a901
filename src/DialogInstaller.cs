/*
 * Declares the dialog and speech signals. Binds one DialogManager on a new GameObject, created at
 * container start, plus a DialogWindow factory.
 */
using UnityEngine;
using Zenject;

public class DialogInstaller : Installer<DialogInstaller>
{
    #region Installer
    public override void InstallBindings()
    {
        Container.DeclareSignal<DialogSignal>();
        Container.DeclareSignal<SpeechSignal>();

        Container.BindInterfacesAndSelfTo<DialogManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.BindFactory<DialogWindow, DialogWindow.Factory>();
    }   
    #endregion
}
