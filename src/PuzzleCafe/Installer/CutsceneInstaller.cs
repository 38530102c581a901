/*
 * Declares the cutscene signal and binds one CutsceneManager on a new GameObject. Also registers a
 * factory that builds a CutsceneCommand from command data and its Cutscene.
 */
using UnityEngine;
using Zenject;

namespace PuzzleCafe.Installer
{
    public class CutsceneInstaller : Installer<CutsceneInstaller>
    {
        #region Installer
        public override void InstallBindings()
        {
            Container.DeclareSignal<CutsceneSignal>();

            Container.BindInterfacesAndSelfTo<CutsceneManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindFactory<CutsceneCommandData, Cutscene, CutsceneCommand, CutsceneCommand.Factory>();
            // Every CutsceneCommand subtype is bound as transient, giving a new instance per
            // request.
            Container.Bind(x => { x.AllTypes().DerivingFrom<CutsceneCommand>(); }).FromNew().AsTransient().NonLazy();
        }
        #endregion
    }
}
