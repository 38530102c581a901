/*
 * Copies inspector-set LogSettings into LogManager's static levels, then binds the logging,
 * analytics and crash-report services. The two flag bindings go by id and reach only MamutLogger.
 */
using UnityEngine;
using Zenject;

namespace ManorCafe.Installer
{
	public class LogInstaller : MonoInstaller<LogInstaller>
	{
		public LogSettings Settings;

		public override void InstallBindings()
		{
			// A missing Settings reference throws here, before any binding is made.
			LogManager.PrintLogs = Settings.PrintLogsToConsole;
			LogManager.LogActionLevel = Settings.LogActionLevel;
			LogManager.LogDiffLevel = Settings.LogDiffLevel;
			LogManager.LogStateLevel = Settings.LogStateLevel;
			LogManager.LogInfoLevel = Settings.LogInfoLevel;
			LogManager.LogDebugLevel = Settings.LogDebugLevel;
			LogManager.LogWarningLevel = Settings.LogWarningLevel;
			LogManager.LogErrorLevel = Settings.LogErrorLevel;
			LogManager.LogFatalLevel = Settings.LogFatalLevel;
			// No NonLazy here, so LogManager is created only when something injects it.
			Container.Bind<LogManager>().AsSingle();

			Container
				.BindInterfacesAndSelfTo<LogExtraHandler>()
				.AsSingle()
				.NonLazy();

			// Both bools share a type, so the id and the WhenInjectedInto condition together keep
			// them apart. Only MamutLogger receives them.
			Container
				.Bind<bool>()
				.WithId("UseServerSettings")
				.FromInstance(Settings.UseServerSettings)
				.WhenInjectedInto<MamutLogger>();
			Container
				.Bind<bool>()
				.WithId("SyncLogs")
				.FromInstance(Settings.SyncLogsToServer)
				.WhenInjectedInto<MamutLogger>();
			Container
				.Bind<MamutLogger>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<AppsFlyerInit>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container
				.BindInterfacesAndSelfTo<AppsFlyerWrapper>()
				.AsSingle()
				.NonLazy();
			
			Container
				.BindInterfacesAndSelfTo<CrashlyticsWrapper>()
				.AsSingle()
				.NonLazy();
		}
	}
}
