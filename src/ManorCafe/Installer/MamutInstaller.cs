/*
 * Binds the connection, coroutine, session and Flux services for this context from a MamutSettings
 * asset. Primitive settings reach their users through id- or target-restricted bindings.
 */
using FluxCore;
using UnityEngine;
using Zenject;

namespace ManorCafe.Installer
{
	public class MamutInstaller : MonoInstaller<MamutInstaller>
	{
		public MamutSettings Settings;
		public override void InstallBindings()
		{
			// Restricted to ConnectionManager, so other injections of a bool with this id find no
			// binding here.
			Container.Bind<bool>()
				.WithId("Force Offline")
				.FromInstance(Settings.ForceOfflineConnection)
				.WhenInjectedInto<ConnectionManager>();
			Container.Bind<float>()
				.WithId("Check Period")
				.FromInstance(Settings.CheckPeriod)
				.WhenInjectedInto<ConnectionManager>();
			Container.BindInterfacesAndSelfTo<ConnectionManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			// The instance comes from SingletonComponent's Inject method. AsSingle makes the
			// container call it once.
			Container
				.Bind<CoroutineManager>()
				.FromMethod(SingletonComponent<CoroutineManager>.Inject)
				.AsSingle()
				.NonLazy();
			
			Container
				.BindInterfacesAndSelfTo<FluxSessionManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			// RequireSubscriber makes Zenject raise an error if the signal is fired with nobody
			// subscribed.
			Container.DeclareSignal<AppUserIdConflictSignal>().RequireSubscriber();
			Container.DeclareSignal<PlayerChangedSignal>().RequireSubscriber();
			
			Container
				.Bind<bool>()
				.WithId("Enable Offline")
				.FromInstance(Settings.EnableOfflineMode)
				.WhenInjectedInto<FluxManager>();
			// No id is set, so a FluxManager field of type DevelopmentPlatform receives this
			// value.
			Container
				.Bind<DevelopmentPlatform>()
				.FromInstance(Settings.Platform)
				.WhenInjectedInto<FluxManager>();

			Container
				.BindInterfacesAndSelfTo<FluxManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
		}

	}
}
