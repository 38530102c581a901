/*
 * Runs the game in-process and checks shared UI behaviour: popup stacking and queuing over a
 * blocker, HUD visibility signals, and language switching. It also covers settings toggles, name
 * entry, error and update popups, bundle downloads and the loading panel. Each test builds a
 * GameRun, reaching the main scene when it needs one, and presses buttons by invoking their
 * onClick directly. It steps frames so destroys and delayed work take effect, and ends with
 * NoErrors. Tests that need a restart pass run.SaveFolder to a new GameRun, so stored preferences
 * and saves carry over.
 */
using System.Linq;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.notification;
using com.calnero.sounds;
using FluxCore.DataGenerator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class UiTests
    {
        [Fact]
        public void PopupsOpenOverTheBlockerCloseAndOpenQueuedOnesInTurn()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();
            var star = popups.Show<StarInfoPopup>();
            run.Frames(1);
            Assert.True(popups.IsOpen<StarInfoPopup>());
            Assert.True(popups.IsAnyPopupOpen());
            var blocker = popups.DefaultContainer.GetComponentInChildren<BackgroundBlocker>();
            // The blocker sits directly below the open popup among its siblings, so it covers
            // everything except that popup; its dimming alpha lies between 0.5 and 0.6.
            Assert.Equal(star.transform.GetSiblingIndex() - 1, blocker.transform.GetSiblingIndex());
            Assert.InRange(Part(blocker, "Blocker").GetComponent<Image>().color.a, 0.5f, 0.6f);

            bool newDayDone = false;
            // A queued popup waits while another is open and opens once that one is hidden.
            popups.Queue<NewDayPopup>(0, null);
            Assert.False(popups.IsOpen<NewDayPopup>());
            popups.Hide<StarInfoPopup>();
            run.Frames(2);
            // Hiding destroys the popup, which Unity's overloaded equality reports as null.
            Assert.True(star == null);
            Assert.False(popups.IsOpen<StarInfoPopup>());
            Assert.True(popups.IsOpen<NewDayPopup>());

            // The callback given to Init runs when the popup is hidden.
            Object.FindObjectOfType<NewDayPopup>().Init(() => newDayDone = true);
            popups.Hide<NewDayPopup>();
            run.Frames(2);
            Assert.True(newDayDone);
            Assert.False(popups.IsAnyPopupOpen());
            run.NoErrors();
        }

        [Fact]
        public void HudAreasFollowTheDisplaySignalsWithALockPerKey()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var hud = Object.FindObjectOfType<HudController>().Hud.transform;
            var bus = Project<Zenject.SignalBus>();
            Assert.True(hud.Find("BottomArea").gameObject.activeSelf);

            // Visibility is locked per key. Hidden under both A and B, the area stays hidden after
            // A shows and returns only when B shows too.
            bus.Fire(HudDisplaySignal.CreateHideAll("A"));
            bus.Fire(HudDisplaySignal.CreateHideAll("B"));
            Assert.False(hud.Find("BottomArea").gameObject.activeSelf);
            bus.Fire(HudDisplaySignal.CreateShowAll("A"));
            Assert.False(hud.Find("BottomArea").gameObject.activeSelf);
            bus.Fire(HudDisplaySignal.CreateShowAll("B"));
            Assert.True(hud.Find("BottomArea").gameObject.activeSelf);
            run.NoErrors();
        }
    

        [Fact]
        public void ChoosingALanguageChangesEveryLabel()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();
            // The confirmation popup supplies a label to watch before and after the language
            // switch.
            var confirmation = popups.Show<ConfirmationPopup>(new ConfirmationPopupData("t", "d", onOk: () => { }, onNo: () => { }));
            run.Frames(1);
            var noText = confirmation.transform.Find("NoLabel").GetComponent<TextMeshProUGUI>();
            Assert.Equal("No", noText.text);

            popups.Show<LanguageSelectPopup>();
            run.Frames(2);
            var buttons = Object.FindObjectsOfType<LanguageButton>();
            // Four languages are offered, and the Turkish one is found by its unselected caption.
            Assert.Equal(4, buttons.Length);
            var turkish = buttons.Single(b => b.UnselectedText.text == "Türkçe");
            turkish._button.onClick.Invoke();
            run.Frames(1);
            Assert.Equal("tr", Project<LocalizationManager>().ActiveLanguage);
            // The label that is already open changes without reopening, the chosen button shows
            // its selected icon, and an unknown key comes back unchanged.
            Assert.Equal("Hayır", noText.text);
            Assert.True(turkish.SelectedIcon.activeSelf);
            Assert.Equal("no.such.key", Project<LocalizationManager>().GetLocalizedString("no.such.key"));
            run.NoErrors();
        }

        [Fact]
        public void TheWelcomeSceneShowsItsLoadingCaptionInThePlayersLanguage()
        {
            // The first run only makes a save folder, without booting. The language is stored
            // before the second run boots from that folder, so Welcome reads it at start.
            var run = new GameRun(boot: false);
            PlayerPrefs.SetString("Language", "tr");
            run = new GameRun(run.SaveFolder);
            run.Frames(1);
            Assert.Equal("Welcome", run.ActiveScene);
            Assert.Equal("Yükleniyor...", Object.FindObjectOfType<WelcomeSceneLoadingText>().GetComponentInChildren<TextMeshProUGUI>().text);
        }
    

        /// <summary>
        /// Transform.Find with a plain name looks among direct children only; the tests invoke the
        /// returned Button's onClick themselves.
        /// </summary>
        private static Button ButtonOf(Component popup, string name) { return popup.transform.Find(name).GetComponent<Button>(); }

        [Fact]
        public void SettingsTogglesKeepTheirSettingsAndOpenNameAndLanguage()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();
            var settings = popups.Show<SettingsPopup>();
            run.Frames(1);
            // Each toggle flips its setting from on to off, and the sound toggle also shows its
            // off variant.
            ButtonOf(settings, "SoundButton").onClick.Invoke();
            ButtonOf(settings, "MusicButton").onClick.Invoke();
            ButtonOf(settings, "NotificationButton").onClick.Invoke();
            Assert.False(Project<SoundManager>().SoundEnable);
            Assert.False(Project<SoundManager>().MusicEnable);
            Assert.False(Project<NotificationManager>().NotificationEnabled);
            Assert.True(ButtonOf(settings, "SoundOffButton").gameObject.activeSelf);

            ButtonOf(settings, "NameButton").onClick.Invoke();
            // The name button may open either name popup, so both are accepted.
            Assert.True(popups.IsOpen<NameEnterPopup>() || popups.IsOpen<NameEnterSelectionPopup>());
            ButtonOf(settings, "TranslationButton").onClick.Invoke();
            Assert.True(popups.IsOpen<LanguageSelectPopup>());

            // The restarted run on the same save keeps all three settings off.
            run = new GameRun(run.SaveFolder).ToMainScene();
            Assert.False(Project<SoundManager>().SoundEnable);
            Assert.False(Project<SoundManager>().MusicEnable);
            Assert.False(Project<NotificationManager>().NotificationEnabled);
            run.NoErrors();
        }

        [Fact]
        public void NameEntrySavesThePlayersAndThePetsNames()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();
            var bus = Project<SignalBus>();
            NameEnterSignal named = null;
            PetNameEnterSignal petNamed = null;
            // The signals are captured so their payloads can be compared with the saved Common
            // data.
            bus.Subscribe<NameEnterSignal>(s => named = s);
            bus.Subscribe<PetNameEnterSignal>(s => petNamed = s);
            var common = new System.Func<FluxCommonData>(() => Project<DataManager>().GetData<FluxCommonData>("Common"));

            var entry = popups.Show<NameEnterPopup>(new NameEnterPopupData(true));
            run.Frames(1);
            entry.transform.Find("NameField").GetComponent<InputField>().text = "Ada";
            ButtonOf(entry, "OKButton").onClick.Invoke();
            run.Frames(2);
            Assert.Equal("Ada", common().Name);
            Assert.Equal("Ada", named.Name);
            // The popup was opened with true, which comes back as IsFirstTime.
            Assert.True(named.IsFirstTime);
            Assert.False(popups.IsOpen<NameEnterPopup>());

            var selection = popups.Show<NameEnterSelectionPopup>();
            run.Frames(1);
            ButtonOf(selection, "PetNameButton").onClick.Invoke();
            run.Frames(1);
            var pet = Object.FindObjectOfType<PetNameEnterPopup>();
            // An empty pet name is stored as the key default.petname, both in the data and in the
            // signal.
            pet.transform.Find("NameField").GetComponent<InputField>().text = "";
            ButtonOf(pet, "OKButton").onClick.Invoke();
            run.Frames(2);
            Assert.Equal("default.petname", common().PetName);
            Assert.Equal("default.petname", petNamed.PetName);

            ButtonOf(selection, "NameButton").onClick.Invoke();
            run.Frames(1);
            entry = Object.FindObjectOfType<NameEnterPopup>();
            // Reopening the name popup prefills the saved name.
            Assert.Equal("Ada", entry.transform.Find("NameField").GetComponent<InputField>().text);
            entry.transform.Find("NameField").GetComponent<InputField>().text = "";
            ButtonOf(entry, "OKButton").onClick.Invoke();
            // An empty player name falls back to default.name; this is checked with no frame
            // stepped after OK.
            Assert.Equal("default.name", common().Name);
            run.NoErrors();
        }
    

        [Fact]
        public void SmallPopupsDoTheirOneThing()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();

            bool introDone = false;
            // The intro closes itself within 45 frames and calls its Init callback.
            popups.Show<IntroPopup>().Init(() => introDone = true);
            run.Frames(45);
            Assert.True(introDone);
            Assert.False(popups.IsOpen<IntroPopup>());

            var star = popups.Show<StarInfoPopup>();
            run.Frames(1);
            // A click anywhere on the star popup closes it.
            star.OnPointerClick(null);
            Assert.False(popups.IsOpen<StarInfoPopup>());

            var ticket = popups.Show<TicketResultPopup>();
            // Init(false) shows the send-failure message.
            ticket.Init(false);
            Assert.Equal("Your message could not be sent.", ticket.transform.Find("Message").GetComponent<Text>().text);

            bool quit = false;
            Application.quitting += () => quit = true;
            popups.Show<MultipleSessionPopup>();
            // With the multiple-session popup up, a tap on the blocker quits the application,
            // which is seen through Application.quitting.
            popups.OnPointerDownToBlocker(null);
            run.Frames(3);
            Assert.True(quit);
            run.NoErrors();
        }

        [Fact]
        public void AnotherSessionOfThePlayerShowsTheMultipleSessionPopup()
        {
            var run = new GameRun().ToMainScene();
            // A session started on the server for the same player id counts as another session of
            // that player.
            GameServer.MamutServer.StartSession(Project<FluxCore.FluxManager>().GetFluxAppUID());
            run.Until(() => Project<PopupManager>().IsOpen<MultipleSessionPopup>(), 30);
            run.NoErrors();
        }

        [Fact]
        public void AnOutdatedAppShowsTheUpdatePopupWhoseButtonOpensTheStore()
        {
            // A minimum version of 99.0.0 forces the check to fail, so the run stops on PreLoader
            // with the update popup.
            GameServer.MamutServer.SetSetting("versionCheckGgl", "{\"MinimumVersion\":\"99.0.0\"}");
            try
            {
                var run = new GameRun();
                var urls = new System.Collections.Generic.List<string>();
                Application.logMessageReceived += (message, stack, type) => { if (message.StartsWith("Application.OpenURL")) urls.Add(message); };
                run.Until(() => Object.FindObjectOfType<VersionUpdatePopup>() != null, 100);
                run.Frames(10);
                Assert.Equal("PreLoader", run.ActiveScene);

                ButtonOf(Object.FindObjectOfType<VersionUpdatePopup>(), "UpdateButton").onClick.Invoke();
                // The store URL carries the app identifier.
                Assert.Contains(urls, u => u.Contains("details?id=" + Application.identifier));
                run.NoErrors();
            }
            finally
            {
                // The setting is cleared in finally so later runs in this process don't see the
                // forced minimum.
                GameServer.MamutServer.SetSetting("versionCheckGgl", "");
            }
        }

        [Fact]
        public void ExceptionsAndDiskTroubleRaiseTheirPopupsOnce()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            // A logged exception opens the exception popup and turns on ForceDisableLocalSync
            // until the popup is closed.
            Debug.LogException(new System.Exception("boom"));
            run.Frames(1);
            var exception = Object.FindObjectOfType<FluxCore.ExceptionPopup>();
            Assert.NotNull(exception);
            Assert.True(Project<DataManager>().ForceDisableLocalSync);
            ButtonOf(exception, "CloseButton").onClick.Invoke();
            Assert.False(Project<DataManager>().ForceDisableLocalSync);
            Assert.False(FluxCore.ExceptionPopup.IsFired);

            // Two ReleaseBlock calls in a row still raise only one disk-full popup.
            DiskUtils.ReleaseBlock();
            DiskUtils.ReleaseBlock();
            run.Frames(3);
            Assert.Single(Object.FindObjectsOfType<DiskFullPopup>());
        }

        [Fact]
        public void ABundleDownloadShowsTheDownloadingPopupWhileItRuns()
        {
            var run = new GameRun();
            var popups = Project<PopupManager>();
            bool loaded = false;
            // Prefetching a bundle opens the downloading popup within a limit of 5. The popup
            // closes only after the callback reports success, within 20.
            Project<com.calnero.core.assetloader.IAssetLoader>().PrefetchAssetBundle("fonts_ja", ok => loaded = ok);
            run.Until(() => popups.IsOpen<DownloadingPopup>(), 5);
            run.Until(() => loaded && !popups.IsOpen<DownloadingPopup>(), 20);
            run.NoErrors();
        }

        [Fact]
        public void TheInfoBalloonAndTheLoadingPanelShowAndHide()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var balloon = Project<InfoBalloonManager>();
            Assert.False(balloon.gameObject.activeSelf);
            // The balloon object is inactive until shown and inactive again a few frames after
            // Hide.
            balloon.Show(new ExchangeData(ExchangeType.Score, 1, 100), new System.Collections.Generic.List<ExchangeData>(), Vector3.zero);
            run.Frames(2);
            Assert.True(balloon.gameObject.activeSelf);
            balloon.Hide();
            run.Frames(3);
            Assert.False(balloon.gameObject.activeSelf);

            // The panel is created under MainCanvas, and Hide deactivates it at once, with no
            // frame stepped.
            LoadingPanel.Show();
            var panel = GameObject.Find("MainCanvas").transform.Find("LoadingPanel(Clone)");
            Assert.True(panel.gameObject.activeSelf);
            LoadingPanel.Hide();
            Assert.False(panel.gameObject.activeSelf);
            run.NoErrors();
        }
    }
}
