/*
 * Boots the game through its real installers in a GameRun and checks the wiring that later tests
 * depend on. It covers the managers live in the hierarchy, the objects the scene container
 * resolves, the trip from MainScene to Match3Scene and back, and save data that outlives a
 * restart. The restart cases build a second GameRun on the first run's SaveFolder, so both runs
 * read and write the same files. The version test writes an old save by hand before any boot, then
 * restarts twice: once to check that every data patch lands, and once to check that none runs
 * again.
 */
using System.IO;
using System.Linq;
using FluxCore;
using FluxCore.DataGenerator;
using Match3;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void TheGameBootsThroughItsInstallersIntoMainScene()
        {
            var run = new GameRun();
            run.ToMainScene();
            // FindObjectsOfType returns only active components, so each manager must be live in
            // the loaded scenes, not merely bound.
            var managers = Object.FindObjectsOfType<MonoBehaviour>().OfType<IManager>().ToList();
            Assert.Contains(managers, m => m is DataManager);
            Assert.Contains(managers, m => m is LevelManager);
            Assert.Contains(managers, m => m is ExtendedQuestManager);
            var scene = Object.FindObjectOfType<SceneContext>();
            Assert.NotNull(scene.Container.Resolve<CharacterManager>());
            // Assert.Same rather than NotNull: the container must hand out the HudController
            // already in the scene, not build a second one.
            Assert.Same(Object.FindObjectOfType<HudController>(), scene.Container.Resolve<HudController>());
            // Ten more frames let the Update loops run after boot, so errors logged later than the
            // first frame also fail the test.
            run.Frames(10);
            run.NoErrors();
        }

        [Fact]
        public void TheLoadingManagerGoesToTheMatch3SceneAndBack()
        {
            var run = new GameRun();
            run.ToMainScene();
            var loading = GameRunScenes.Project<LoadingManager>();
            loading.LoadMatch3Scene();
            // IsLoading must already be true when LoadMatch3Scene returns, before any frame has
            // run.
            Assert.True(loading.IsLoading());
            run.Until(() => run.ActiveScene == "Match3Scene");
            Assert.False(loading.IsLoading());
            // TutorialFactory is resolved from the Match3 scene's own context, which exists only
            // once that scene is active.
            Assert.NotNull(Object.FindObjectOfType<SceneContext>().Container.Resolve<TutorialFactory>());
            loading.LoadMainScene();
            run.ToMainScene();
            run.NoErrors();
        }

        [Fact]
        public void SavedProgressSurvivesARestart()
        {
            var run = new GameRun();
            run.ToMainScene();
            GameRunScenes.Project<MockScoreManager>().SetLevelCheat(7);

            // Same folder but a fresh boot: level 7 must come back from disk, not from the first
            // run's memory.
            var again = new GameRun(run.SaveFolder);
            again.Until(() => GameRunScenes.Project<MockScoreManager>().IsReady());
            Assert.Equal(7, GameRunScenes.Project<MockScoreManager>().GetLevel());
            again.NoErrors();
        }

        [Fact]
        public void ConfigurationValuesReachTheLevelManager()
        {
            var run = new GameRun();
            run.ToMainScene();
            var levels = GameRunScenes.Project<LevelManager>();
            Assert.False(levels.IsRandomMode());
            // The configuration file sets MaxLevel to the 12 shipped levels (the code's default is 100).
            GameRunScenes.Project<MockScoreManager>().SetLevelCheat(13);
            // Level 13 is one past the 12 configured levels, which switches the manager into
            // random mode.
            Assert.True(levels.IsRandomMode());
            // In random mode the level to load is drawn from the configured range 1 to 12.
            Assert.InRange(levels.GetLevelToLoad(), 1, 12);
            run.NoErrors();
        }

        [Fact]
        public void VersionUpdaterAppliesEachPatchOnceToAnOlderSave()
        {
            // With boot false the run only provides a save folder, so the files below are in place
            // before the game first reads them.
            var run = new GameRun(boot: false);
            var data = Directory.CreateDirectory(Path.Combine(run.SaveFolder, "Data")).FullName;
            File.WriteAllText(Path.Combine(data, "Common.json"), "{\"$type\":\"FluxCommonData, Game\",\"Version\":\"1.0.0\",\"TotalPayment\":5,\"LastDevice\":\"old/dev+ice=\",\"UpdateHistory\":{\"old/dev+ice=\":100}}");
            File.WriteAllText(Path.Combine(data, "Unlock.json"), "{\"$type\":\"FluxCore.DataGenerator.FluxUnlockData, Game\",\"Area\":[58]}");
            File.WriteAllText(Path.Combine(data, "Quests.json"), "{\"$type\":\"FluxCore.DataGenerator.FluxQuestsData, Game\",\"CompletedQuests\":{\"29\":1,\"40\":1,\"41\":1,\"73\":1,\"51\":1}}");
            Directory.CreateDirectory(Path.Combine(run.SaveFolder, "XML"));
            File.WriteAllText(Path.Combine(run.SaveFolder, "XML", "waitingOrders"), "{\"7\":{\"status\":2,\"orderId\":42}}");
            PlayerPrefs.SetString("DeviceUniqueIdentifier", "my/dev+id=");

            // Booting on the prepared folder makes the updater start its chain from version 1.0.0.
            run = new GameRun(run.SaveFolder);
            var dataManager = GameRunScenes.Project<DataManager>();
            // The version becomes 1.25.3 only after the last patch, so waiting for it means every
            // patch has run.
            run.Until(() => dataManager.IsReady() && dataManager.GetData<FluxCommonData>("Common").Version == "1.25.3");

            // 1.2.0: areas unlocked by the critical quests, and the payment state moved to its own section.
            var unlock = dataManager.GetData<FluxUnlockData>("Unlock");
            Assert.Contains(1, unlock.Area);
            Assert.Contains(2, unlock.Area);
            var payment = dataManager.GetData<FluxPaymentData>("Payment");
            Assert.Equal(5, payment.TotalPayment);
            // Order 42 under key "7" comes from the XML/waitingOrders file written above, now
            // carried in the Payment section.
            Assert.Equal(42, payment.PaymentWaitingOrders["7"].OrderId);
            Assert.Equal(1, payment.PackageBuyCounts["starter"]);
            // 1.11.15: the retired area 58 is gone.
            Assert.DoesNotContain(58, unlock.Area);
            // 1.22.4: the episode follows the completed quests.
            var episodes = dataManager.GetData<FluxEpisodicQuestsData>("EpisodicQuests");
            Assert.Equal(3, episodes.ActiveAreaNo);
            Assert.Equal(3, episodes.ActiveEpisodeNo);
            // 1.25.3: device ids lose the characters that broke them.
            var common = dataManager.GetData<FluxCommonData>("Common");
            // The stored id "my/dev+id=" loses its slash, plus and equals signs to become
            // "mydevid". The history key "old/dev+ice=" becomes "olddevice" the same way.
            Assert.Equal("mydevid", common.LastDevice);
            Assert.True(common.UpdateHistory.ContainsKey("olddevice"));
            Assert.Equal("mydevid", PlayerPrefs.GetString("DeviceUniqueIdentifier"));

            // Applied once: a value a patch would change again stays as the player left it.
            unlock.Area.Add(58);
            // The edit must reach disk for the next run to see it.
            dataManager.SetData("Unlock", unlock, true);
            run = new GameRun(run.SaveFolder);
            dataManager = GameRunScenes.Project<DataManager>();
            run.Until(() => dataManager.IsReady());
            // Reaching MainScene shows the boot completes on an up-to-date save. Area 58 surviving
            // shows the 1.11.15 patch was not applied a second time.
            run.ToMainScene();
            Assert.Contains(58, dataManager.GetData<FluxUnlockData>("Unlock").Area);
            run.NoErrors();
        }
    }
}
