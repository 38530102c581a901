/*
 * Tests how the game settles a clash between the device save and a cloud or linked-account save by
 * driving the real scenes through GameRun and reading managers through Project and Scene. Most
 * tests build state in one run, flush it, and then start a new GameRun on the same save folder to
 * see what boot does with it. Popups are driven by finding named children, setting toggles and
 * invoking button clicks directly. Because of this, the child names used here must match the popup
 * prefabs. Each test ends with NoErrors.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.Social;
using com.calnero.localization.ui;
using GameServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class DataConflictTests
    {
        /// <summary>
        /// Looks the child up by path with Transform.Find. If a child is renamed, Find returns null
        /// and the GetComponent call throws, which fails the test right at the lookup.
        /// </summary>
        private static T Child<T>(Component popup, string name) where T : Component { return popup.transform.Find(name).GetComponent<T>(); }

        /// <summary>
        /// Reads the level from the "Common" section held by DataManager. This is the value the
        /// popups show as LocalLevel and RemoteLevel.
        /// </summary>
        private static int Level() { return Project<DataManager>().GetData<FluxCommonData>("Common").Level; }

        /// <summary>A run whose player has a cloud save at level 9, which the server keeps ahead of the device's.</summary>
        private static GameRun CloudAhead()
        {
            // Boots once to get a save folder and a FluxAppUID, then sets level 2 and flushes so
            // the device save holds 2.
            var run = new GameRun().ToMainScene();
            Project<MockScoreManager>().SetLevelCheat(2);
            Project<DataManager>().Flush();
            // Only the mock server copy gets level 9, stored under this player's id, so the two
            // saves now disagree (2 local, 9 remote).
            MamutServer.SetData(Project<FluxManager>().GetFluxAppUID(), "Common", JsonSupport.Serialize<SerializableData>(new FluxCommonData { Level = 9 }));
            // The new run on the same folder is returned without ToMainScene, so the caller
            // controls boot and can watch the pre-loader.
            return new GameRun(run.SaveFolder);
        }

        [Fact]
        public void ACloudSaveAheadIsOfferedInThePreLoaderAndChoosingRemoteTakesIt()
        {
            var run = CloudAhead();
            // The clash is found during startup, so the popup appears while PreLoader is still the
            // active scene.
            run.Until(() => Object.FindObjectOfType<LoadDataSelectionPopup>() != null);
            Assert.Equal("PreLoader", run.ActiveScene);
            var popup = Object.FindObjectOfType<LoadDataSelectionPopup>();
            // One frame lets the popup fill its labels before they are read.
            run.Frames(1);
            Assert.Equal("2", Child<Text>(popup, "LocalLevel").text);
            Assert.Equal("9", Child<Text>(popup, "RemoteLevel").text);
            Child<Toggle>(popup, "RemoteToggle").isOn = true;
            Child<Button>(popup, "ChooseButton").onClick.Invoke();
            Assert.True(Project<PopupManager>().IsOpen<ConfirmationPopup>());
            // After continuing to the main scene, the remote level 9 is loaded, sending data is
            // turned off and the FluxAppUserID pref is gone.
            run.ToMainScene();
            Assert.Equal(9, Level());
            Assert.False(Project<DataManager>().enableSendData);
            Assert.False(PlayerPrefs.HasKey("FluxAppUserID"));
            run.NoErrors();
        }

        [Fact]
        public void AConflictWaitsWhileACutscenePlaysAndChoosingLocalKeepsIt()
        {
            // The intro cutscene is finished first, and then another is started so that the
            // request below arrives while a cutscene plays.
            var run = new GameRun().ToMainScene().FinishCutscene();
            Scene<CutsceneManager>().PlayCutsceneByName("Ep1_Welcome");
            var local = new Dictionary<string, SerializableData> { { "Common", new FluxCommonData { Level = 2 } } };
            var cloud = new Dictionary<string, SerializableData> { { "Common", new FluxCommonData { Level = 9 } } };
            bool? keepLocal = null;
            // The controller is called with hand-built sections. The callback stores true for
            // local and false for remote, and null means no answer yet.
            Project<DataSelectionController>().Select(local, cloud, choice => keepLocal = choice);
            // Five frames pass with no popup, because the request is held while the cutscene runs.
            run.Frames(5);
            Assert.Null(Object.FindObjectOfType<LoadDataSelectionPopup>());

            run.FinishCutscene();
            // Until steps frames until the held popup appears once the cutscene has ended.
            run.Until(() => Object.FindObjectOfType<LoadDataSelectionPopup>() != null);
            var popup = Object.FindObjectOfType<LoadDataSelectionPopup>();
            run.Frames(1);
            Child<Toggle>(popup, "LocalToggle").isOn = true;
            Child<Button>(popup, "ChooseButton").onClick.Invoke();
            // Choosing local is the opposite of the remote path: true is passed, no confirmation
            // opens, and sending data stays on.
            Assert.True(keepLocal);
            Assert.False(Project<PopupManager>().IsOpen<ConfirmationPopup>());
            Assert.True(Project<DataManager>().enableSendData);
            run.NoErrors();
        }

        [Fact]
        public void ASavedSectionThatFailsItsValidatorIsDropped()
        {
            // With boot false, the run has a save folder but the game is not started, so a file
            // can be placed before the first boot.
            var run = new GameRun(boot: false);
            var data = Directory.CreateDirectory(Path.Combine(run.SaveFolder, "Data")).FullName;
            // The section has Level 0 and a Name. It fails its validator, so boot drops it and
            // defaults remain: Name is null and Level is 1.
            File.WriteAllText(Path.Combine(data, "Common.json"), "{\"$type\":\"FluxCommonData, Game\",\"Level\":0,\"Name\":\"Ada\"}");
            run = new GameRun(run.SaveFolder).ToMainScene();
            Assert.Null(Project<DataManager>().GetData<FluxCommonData>("Common").Name);
            Assert.Equal(1, Level());
            run.NoErrors();
        }

        [Fact]
        public void TheDataSelectionPopupShowsBothSavesAndChoosingRemoteStopsTheCloudSync()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var inventory = new FluxInventoryData();
            inventory.Score["1"] = 450;
            var local = new Dictionary<string, SerializableData> { { "Common", new FluxCommonData { Level = 2 } } };
            var remote = new Dictionary<string, SerializableData> { { "Common", new FluxCommonData { Level = 9 } }, { "Inventory", inventory } };
            bool? keepLocal = null;
            // The popup is shown straight through PopupManager, skipping the controller and any
            // cutscene wait.
            var popup = Project<PopupManager>().Show<DataSelectionPopup>(new LoadDataSelectionPopupData(local, remote, choice => keepLocal = choice));
            run.Frames(1);
            // Local has no Inventory section, so its coin label shows 0. The remote 450 stored
            // under Score key "1" shows as RemoteCoin.
            Assert.Equal(new[] { "2", "0", "9", "450" }, new[] { "LocalLevel", "LocalCoin", "RemoteLevel", "RemoteCoin" }.Select(n => Child<Text>(popup, n).text));
            Child<Toggle>(popup, "RemoteToggle").isOn = true;
            Child<Button>(popup, "ChooseButton").onClick.Invoke();
            Assert.False(keepLocal);
            Assert.True(Project<DataManager>().ForceDisableCloudSync);
            Assert.True(Project<PopupManager>().IsOpen<ConfirmationPopup>());
            run.NoErrors();
        }

        [Fact]
        public void ConnectingAnotherPlayersVendorAccountLetsThePlayerTakeItsProgress()
        {
            // The first player records its UID, reaches level 7, flushes, and connects vendor
            // account "fb1", which links that account to this player on the mock server.
            var run = new GameRun().ToMainScene();
            var owner = Project<FluxManager>().GetFluxAppUID();
            Project<MockScoreManager>().SetLevelCheat(7);
            Project<DataManager>().Flush();
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "fb1");

            // A GameRun with no folder is a separate new player at level 1.
            run = new GameRun().ToMainScene().FinishCutscene();
            // The same account id is already tied to the first player, so a UserSelectionPopup
            // opens. It uses TextMeshPro labels, unlike the load popup.
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "fb1");
            var popup = Object.FindObjectOfType<UserSelectionPopup>();
            run.Frames(1);
            Assert.Equal("1", Child<TextMeshProUGUI>(popup, "LocalLevel").text);
            Assert.Equal("7", Child<TextMeshProUGUI>(popup, "RemoteLevel").text);
            Child<Toggle>(popup, "RemoteToggle").isOn = true;
            Child<Button>(popup, "ChooseButton").onClick.Invoke();
            run.Frames(1);
            // Pressing OkButton on the first confirmation leads one frame later to a further
            // ConfirmationPopup, with the selection popup closed.
            Child<Button>(Object.FindObjectOfType<ConfirmationPopup>(), "OkButton").onClick.Invoke();
            run.Frames(1);
            Assert.True(Project<PopupManager>().IsOpen<ConfirmationPopup>());
            Assert.False(Project<PopupManager>().IsOpen<UserSelectionPopup>());

            // After rebooting on the same folder, the device carries the first player's UID and
            // level 7.
            run = new GameRun(run.SaveFolder).ToMainScene();
            Assert.Equal(owner, Project<FluxManager>().GetFluxAppUID());
            Assert.Equal(7, Level());
            run.NoErrors();
        }

        [Fact]
        public void AMergeWithAnAccountNotAheadKeepsLocalAndAPlayerWithAnAccountIsAskedToSwitch()
        {
            // The first player stays at level 1 and links two accounts, "a1" and "a2".
            new GameRun().ToMainScene();
            Project<MockScoreManager>().SetLevelCheat(1);
            Project<DataManager>().Flush();
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "a1");
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "a2");

            var run = new GameRun().ToMainScene().FinishCutscene();
            var me = Project<FluxManager>().GetFluxAppUID();
            // Both players are at level 1, so the other account is not ahead. No popup opens, and
            // the server now maps "Facebook:a1" to this player.
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "a1");
            Assert.Null(Object.FindObjectOfType<UserSelectionPopup>());
            Assert.Equal(me, MamutServer.GetVendorAccounts()["Facebook:a1"]);

            // Connecting "a2" shows the switch form of the popup, which is recognised by its title
            // localization key.
            Project<VendorController>().Connect(SocialTypes.VendorType.Facebook, "a2");
            var popup = Object.FindObjectOfType<UserSelectionPopup>();
            run.Frames(1);
            Assert.Equal("ui.popup.dataselection.switch.title", Child<LocalizedLabelUI>(popup, "title").localizationKey);
            // Closing without choosing leaves "a2" with the first player.
            Child<Button>(popup, "CloseButton").onClick.Invoke();
            Assert.NotEqual(me, MamutServer.GetVendorAccounts()["Facebook:a2"]);
            run.NoErrors();
        }
    }
}
