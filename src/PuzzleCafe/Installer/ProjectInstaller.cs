/*
 * Zenject project-level installer that registers the game's services, managers and signals in one
 * container. It installs the SignalBus and two sub-installers, binds the version patches that feed
 * the version updater, then binds managers and notification setters and declares the signals they
 * exchange. Most managers become single MonoBehaviours on their own new GameObjects and are marked
 * NonLazy, so Zenject creates them once binding ends rather than on first request. Because those
 * instances are resolved only after InstallBindings returns, the order of Bind and DeclareSignal
 * calls here does not set when objects are created.
 */
using System;
using UnityEngine;
using Zenject;
using PuzzleCafe.Lobby.Exchange;
using ManorCafe;
using ManorCafe.Installer;
using FluxCore.DataGenerator;
using FluxCore.Adaptors;
using IapVerification;
using com.calnero.RateApp;
using com.calnero.socialplatformachievements;
using com.calnero.utils;
using com.calnero.managers.cheatManager;

namespace PuzzleCafe.Installer
{
    public class ProjectInstaller : MonoInstaller<ProjectInstaller>
    {
        public override void InstallBindings()
        {
            // The SignalBus has to be installed into this container before the DeclareSignal calls
            // below can be used.
            SignalBusInstaller.Install(Container);
            // Adds its bindings to this same container.
            TorrerenInstaller.Install(Container);
            // The four patch bindings share one contract and apply only when injecting into
            // VersionUpdaterSettings, where they arrive together as its List<VersionPatchBase>; a
            // patch bound here without the WhenInjectedInto condition would also be visible to
            // other consumers.
            Container.Bind<VersionPatchBase>().To<ManorCafe.VersionPatch.VersionPatch_1_2_0>().WhenInjectedInto<VersionUpdaterSettings>();
            Container.Bind<VersionPatchBase>().To<ManorCafe.VersionPatch.VersionPatch_1_11_15>().WhenInjectedInto<VersionUpdaterSettings>();
            Container.Bind<VersionPatchBase>().To<ManorCafe.VersionPatch.VersionPatch_1_22_4>().WhenInjectedInto<VersionUpdaterSettings>();
            Container.Bind<VersionPatchBase>().To<ManorCafe.VersionPatch.VersionPatch_1_25_3>().WhenInjectedInto<VersionUpdaterSettings>();
            // The settings object is created fresh and reachable only from VersionUpdater, through
            // its own type and through each interface it implements.
            Container.BindInterfacesAndSelfTo<VersionUpdaterSettings>().FromNew().WhenInjectedInto<VersionUpdater>();
            // FromNewComponentOnNewGameObject adds the component to a new GameObject; AsSingle
            // keeps one instance, and NonLazy creates it when the container starts even if nothing
            // injects it.
            Container.Bind<VersionUpdater>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<FirebaseInit>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            // Allows a ProgressTracker to fire itself on the SignalBus.
            Container.DeclareSignal<ProgressTracker>();

            // These three exchange handlers are plain classes with no NonLazy, so each is built on
            // its first injection.
            Container.Bind<ScoreExchangeHandler>().FromNew().AsSingle();
            Container.Bind<UnlimitedTypeExchangeHandler>().FromNew().AsSingle();
            Container.Bind<BoosterExchangeHandler>().FromNew().AsSingle();

            // Adds its bindings to this container in the middle of the list; its position does not
            // decide when anything is created.
            AreaInstaller.Install(Container);
            // BindInterfacesAndSelfTo also binds every interface the class implements, so Zenject
            // interfaces such as IInitializable or ITickable get called; the plain Bind calls bind
            // only the concrete type.
            Container.BindInterfacesAndSelfTo<MockScoreManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.DeclareSignal<UnlockSignal>();
            Container.BindInterfacesAndSelfTo<UnlockManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<FoodManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            // The signal is declared after the manager that uses it, which works because
            // resolution waits until all bindings are done.
            Container.DeclareSignal<FoodUnlockSignal>();

            Container.Bind<DailyGiftNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<PopupManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PopupPrefabManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<PaymentListener>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            // SessionCounter is a plain class, so no GameObject is made for it.
            Container.Bind<SessionCounter>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<CharacterInfoManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<ComebackManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<NewspaperManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<CommunityNewsManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<UpdateRewardManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<RewardPackManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<OrangeEventHelper>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<InboxLifeManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<NotificationListener>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            // The name and pet name payloads from PopupSignal.cs.
            Container.DeclareSignal<NameEnterSignal>();
            Container.DeclareSignal<PetNameEnterSignal>();
            Container.BindInterfacesAndSelfTo<SocialPlatformAchievementsEventListener>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Match3.ServiceProvider>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<WeeklyEventManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.DeclareSignal<WeeklyEventRefreshUISignal>();
            Container.DeclareSignal<WeeklyEventEndedSignal>();
            Container.DeclareSignal<WeeklyEventCompletedSignal>();
            Container.DeclareSignal<WeeklyEventStartedSignal>();

            Container.BindInterfacesAndSelfTo<TournamentManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.DeclareSignal<TournamentStartedSignal>();
            Container.DeclareSignal<TournamentJoinedSignal>();
            Container.DeclareSignal<TournamentFinishedSignal>();
            Container.DeclareSignal<TournamentOnlineSignal>();
            Container.DeclareSignal<TournamentOfflineSignal>();
            Container.DeclareSignal<TournamentResultsShownSignal>();

            Container.Bind<TournamentNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<OrangeEventNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<DeliveryEventNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DailyGiftManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.DeclareSignal<DailyGiftClaimedSignal>();
            Container.DeclareSignal<DailyGiftReadySignal>();
            Container.BindInterfacesAndSelfTo<SpinManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<SpinNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.Bind<GlobalExceptionHandler>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DiskFullListener>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            // Bound with no GameObject, like the other plain-class services in this list.
            Container.BindInterfacesAndSelfTo<MultipleSessionListener>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<LifeManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<LifeFullNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.DeclareSignal<UnlimitedTypeActivatedSignal>();
            Container.DeclareSignal<UnlimitedTypeExtendedSignal>();
            Container.DeclareSignal<UnlimitedTypeFinishedSignal>();
            Container.BindInterfacesAndSelfTo<UnlimitedTypeManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            // LoadingManager is a plain-class singleton rather than a component.
            Container.BindInterfacesAndSelfTo<LoadingManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<BadgeManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.DeclareSignal<BadgeSignal>();
            Container.BindInterfacesAndSelfTo<LoadingHintManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.DeclareSignal<SceneReadySignal>();
            Container.DeclareSignal<LoadingSceneAnimationFinishedSignal>();
            Container.DeclareSignal<MainSceneLoaderCompleteSignal>();
            Container.DeclareSignal<HudDisplaySignal>();

            Container.DeclareSignal<SpecialOfferSignal>();
            Container.BindInterfacesAndSelfTo<SpecialOfferManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<SpecialOfferNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<IdleManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.DeclareSignal<GiftReceivedSignal>();
            Container.DeclareSignal<GiftAcceptedSignal>();
            Container.DeclareSignal<GiftRequestReceivedSignal>();
            Container.DeclareSignal<GiftRequestAcceptedSignal>();
            Container.DeclareSignal<GiftSendAllSignal>();
            Container.BindInterfacesAndSelfTo<SocialInteractionManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<SocialPlatformAchievementsManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<Match3.LevelManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<TutorialManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Match3ResultTracker>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Match3.OutOfMovesOfferManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.DeclareSignal<ZendeskCommentUpdatedSignal>();
            Container.BindInterfacesAndSelfTo<ZendeskManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<ZendeskNotificationSetter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<CheatManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            // The three arguments are matched by type, a float, an int array and a Vector2Int, to
            // the values CheatActivateListener asks to have injected.
            var weightTable = new int[4] { 1, 1, 6, 4 };
            Container.Bind<CheatActivateListener>().FromNewComponentOnNewGameObject().AsSingle().WithArguments(1f, weightTable, new Vector2Int(3, 2)).NonLazy();

            Container.BindInterfacesAndSelfTo<SpeechManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<SeasonalEventManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<DeviceQualityManager>().AsSingle().NonLazy();

            // Built from the prefab at this Resources path, and only on its first injection
            // because of Lazy; that path must exist in a Resources folder.
            Container.Bind<InfoBalloonManager>().FromComponentInNewPrefabResource("Prefabs/InfoBalloonCanvas").AsSingle().Lazy();
        }
    }
}
