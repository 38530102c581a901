using System;
using DG.Tweening;
using FluxCore;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.core.objective;
using UnityEngine;
using Zenject;
using RSG;
using FluxCore.Social;
using FluxCore.Social.Facebook;
using FluxCore.Social.Google;
using com.calnero.quests;
using com.calnero.requirements;
using com.calnero.sounds;
using com.calnero.tracer;
using UnityEngine.Assertions;
#if UNITY_ANDROID
using GooglePlayGames.BasicApi;
using Firebase;
using Firebase.Analytics;
#endif
namespace PuzzleCafe.Installer
{
	public class TorrerenInstaller : Installer<TorrerenInstaller>
	{
		public override void InstallBindings()
		{
			Container
				.Bind<InventoryManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<ExchangeManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<GameConfigurationManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<IVendorHandler>()
				.To<VendorHandler>()
				.FromNew()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<bool>()
				.WithId("OnlyLocalMergeIsOK")
				.FromInstance(true)
				.WhenInjectedInto<VendorController>();

			Container
				.Bind<VendorController>()
				.FromNew()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<MessageManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<FriendManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<TmpCounterHelper>()
				.FromNew()
				.AsTransient();

			Container
				.Bind<SocialApi>()
				.To<FacebookApi>()
				.FromNew()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<SocialApi>()
				.To<GoogleApi>()
				.FromNew()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<SocialApiManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<TimeManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container.DeclareSignal<LanguageChangedSignal>();
			
			Container
				.Bind<LocalizationManager>()
				.FromMethod(SingletonComponent<LocalizationManager>.Inject)
				.AsSingle()
				.NonLazy();
			
			Container
				.BindInterfacesAndSelfTo<LocalizationFontChanger>()
				.FromComponentInNewPrefabResource("FontChanger")
				.AsSingle()
				.NonLazy();
			
			Container.DeclareSignal<SoundToggleSignal>();
			Container.DeclareSignal<MusicToggleSignal>();
			
			Container
				.Bind<SoundManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container.DeclareSignal<com.calnero.notification.NotificationClickedSignal>();
			Container.DeclareSignal<com.calnero.notification.NotificationReceivedSignal>();
			
			Container
				.BindInterfacesAndSelfTo<com.calnero.notification.NotificationManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<PeriodicNotificationSetter>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
            Container
				.Bind<AdwordsHelper>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container.DeclareSignal<PaymentSuccessSignal>();
			Container.DeclareSignal<PaymentFailSignal>();
			Container
				.Bind<IPaymentHandler>()
				.To<PaymentHandler>()
				.AsSingle();

			Container
				.Bind<FluxPaymentManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container
				.BindInterfacesAndSelfTo<RateAppHandler>()
				.FromNew()
				.WhenInjectedInto<com.calnero.RateApp.RateAppManager>();

			Container
				.Bind<com.calnero.RateApp.RateAppManager>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();

			foreach (TaskTypes taskType in Enum.GetValues(typeof(TaskTypes)))
			{
				TaskFactory.RegisterTaskType(taskType.ToString(), Type.GetType(taskType.ToString()));
			}
			
			Container
				.Bind<TaskTypeService>()
				.FromNewComponentOnNewGameObject()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<TaskTraceService>()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<Predicate<ActiveQuest>>()
				.FromInstance(activeQuest => activeQuest.IsRunning())
				.WhenInjectedInto<QuestManager>();
			Container
				.Bind<bool>()
				.WithId("DeleteEndedQuests")
				.FromInstance(true)
				.WhenInjectedInto<QuestManager>();
			Container
				.Bind<bool>()
				.WithId("RemoveDeletedQuestState")
				.FromInstance(true)
				.WhenInjectedInto<QuestManager>();
			Container.Bind<IRequirementController>().To<QuestRequirementController>().AsSingle();
			Container.Bind<QuestManager>().FromNewComponentOnNewGameObject().AsSingle();
		}
	}
}
