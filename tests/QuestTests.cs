/*
 * Drives the story quests end to end through a running game. Tests boot to the main scene, step
 * frames, finish cutscenes and press named buttons, then check quest, task, popup, badge and coin
 * state. Shared helpers do to-do tasks through the tasks popup, play through to the second quest's
 * timed task, and click through dialogs to claim the first episode's newspaper. Several tests
 * start a second GameRun on the first one's SaveFolder to check that progress survives a restart,
 * while a GameRun built without a folder starts fresh.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.quests;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class QuestTests
    {
        /// <summary>
        /// Builds a bare object carrying a T component and injects it from the scene's Zenject
        /// container, so a component that no scene object holds still gets its dependencies. It is
        /// used for the timed-task map indicator.
        /// </summary>
        private static T Place<T>() where T : Component
        {
            var part = (T)Engine.AddBlank(new GameObject(typeof(T).Name), typeof(T));
            Object.FindObjectOfType<SceneContext>().Container.Inject(part);
            return part;
        }

        /// <summary>Does a task from the to-do tab of the tasks popup, opening the popup when it is closed.</summary>
        private static bool DoTask(GameRun run)
        {
            // The popup is opened from the HUD only when it is closed, so repeated calls reuse an
            // open popup. One frame passes before the popup is looked up.
            if (!Project<PopupManager>().IsOpen<TasksPopup>()) Click(Object.FindObjectOfType<Hud>(), "TasksButton");
            run.Frames(1);
            // Returns false when no task could be done, which one test uses to show that a
            // counting-down timed task cannot be done.
            return Object.FindObjectOfType<TasksPopup>().DoRandomTask();
        }

        /// <summary>Plays from the start to the countdown of the second quest's timed task, shown in its popup.</summary>
        private static ActiveTask StartTimedTask(GameRun run)
        {
            run.Frames(1);
            run.FinishCutscene();
            // Two tasks finish the first quest and its cutscene is skipped. One more task starts
            // the second quest's timed task, and each Assert fails early if a task could not be
            // done.
            Assert.True(DoTask(run) && DoTask(run));
            run.Frames(1);
            run.FinishCutscene();
            Assert.True(DoTask(run));
            run.Frames(1);
            // Quest 2's first active task is returned so callers can follow its state through
            // Countdown, Timeup and Done.
            return Scene<QuestManager>().activeQuestCollection.FindQuestById(2).ActiveTaskList[0];
        }

        /// <summary>Plays the last scene of the first episode, claiming its newspaper.</summary>
        private static void FinishEpisode(GameRun run)
        {
            // Each step presses the dialog's Next button until a newspaper popup exists. The ?.
            // skips steps in which no dialog is shown.
            run.Until(() =>
            {
                Object.FindObjectOfType<DialogWindow>()?.NextButton.onClick.Invoke();
                return Object.FindObjectOfType<NewspaperPopup>() != null;
            });
            run.Frames(1);
            Click(Object.FindObjectOfType<NewspaperPopup>(), "ClaimButton");
            run.FinishCutscene();
        }

        [Fact]
        public void TheStoryPlaysItsScenesInOrderEndsTheAreaAndGoesOnToTheNextAfterARestart()
        {
            var run = new GameRun().ToMainScene();
            var played = new List<string>();
            var cutscenes = Scene<CutsceneManager>();
            // Records each cutscene's name as it starts, reading currentCutscene at signal time,
            // so the list gives the order the story played them in.
            Scene<SignalBus>().Subscribe<CutsceneSignal>(s => { if (s.IsStarted) played.Add(cutscenes.currentCutscene.CutsceneName); });
            var quests = Scene<ExtendedQuestManager>();
            EpisodeData ended = null;
            // OnAreaComplete hands over the finished episode, which is kept to check that it is
            // episode 1.
            quests.OnAreaComplete += (episode, quest) => ended = episode;

            StartTimedTask(run);
            // Sixty-one one-second frames outlast the timed task's countdown, which shows 00:59
            // after a single frame in another test.
            run.Frames(61, 1f);
            run.FinishCutscene();
            Assert.True(DoTask(run));
            FinishEpisode(run);
            Assert.Equal(new[] { "Ep1_Intro", "Ep1_Welcome", "Ep1_Order", "Ep1_Ready", "Ep1_End" }, played);
            Assert.Equal(1, ended.episodeNo);
            Assert.Equal(100, quests.EpisodeCompletePercentage);

            // A new run on the same save must move on to area 2. Until waits for the area number
            // and one cutscene newspaper before the checks.
            run = new GameRun(run.SaveFolder).ToMainScene();
            quests = Scene<ExtendedQuestManager>();
            run.Until(() => quests.ActiveAreaNo == 2 && Project<NewspaperManager>().CutsceneNewspapers.Count == 1);
            // After the restart, only the character named Meg is left in the scene.
            Assert.Equal(new[] { "Meg" }, Object.FindObjectsOfType<Character>().Select(c => c.name));
            Assert.Equal(2, quests.ActiveEpisodeNo);
            Assert.Equal(QuestStateType.QuestAvailable, Scene<QuestManager>().activeQuestCollection.FindQuestById(3).QuestState);
            run.NoErrors();
        }

        [Fact]
        public void TheTimedTaskCountsDownFinishesNowOnlyWithCoinsAndIsThenReadyToCollect()
        {
            var run = new GameRun().ToMainScene();
            var task = StartTimedTask(run);
            var popups = Project<PopupManager>();
            var popup = Object.FindObjectOfType<TimedTaskPopup>();
            // The map indicator is placed and bound to the task by hand. It must show Countdown
            // while the timer runs and Completed once it is up.
            var marker = Place<TimedQuestMapIndicator>();
            marker.SetTask(task);
            run.Frames(1);
            Assert.Equal("00:59", Part(popup, "TimeLeft").GetComponent<TextMeshProUGUI>().text);
            Assert.True(Part(marker, "Countdown").gameObject.activeSelf);

            // Without enough coins, Finish Now only opens the bank and leaves the task counting
            // down. Closing returns to the tasks popup, where the counting task cannot be done.
            Click(popup, "FinishNowButton");
            Assert.True(popups.IsOpen<BankPopup>());
            Assert.Equal(TaskState.Countdown, task.State);
            Click(popup, "CloseButton");
            Assert.True(popups.IsOpen<TasksPopup>());
            Assert.False(DoTask(run));
            run.Frames(61, 1f);
            Assert.Equal(TaskState.Timeup, task.State);
            Assert.True(Part(marker, "Completed").gameObject.activeSelf);
            Assert.False(Part(marker, "Countdown").gameObject.activeSelf);
            run.NoErrors();

            // On a fresh save granted 2000 coins, Finish Now completes the task at once, closes
            // the popup and takes exactly 2000 coins.
            run = new GameRun().ToMainScene();
            task = StartTimedTask(run);
            Project<ExchangeManager>().SubmitExchange(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 2000));
            int coins = Coins();
            Click(Object.FindObjectOfType<TimedTaskPopup>(), "FinishNowButton");
            Assert.Equal(TaskState.Done, task.State);
            Assert.False(Project<PopupManager>().IsOpen<TimedTaskPopup>());
            Assert.Equal(coins - 2000, Coins());
            run.NoErrors();

            // A countdown started before a restart keeps running in the reloaded game and reaches
            // Timeup within 70 one-second frames.
            run = new GameRun().ToMainScene();
            StartTimedTask(run);
            run = new GameRun(run.SaveFolder).ToMainScene();
            run.Frames(70, 1f);
            Assert.Equal(TaskState.Timeup, Scene<QuestManager>().activeQuestCollection.FindQuestById(2).ActiveTaskList[0].State);
            run.NoErrors();
        }

        [Fact]
        public void TheTasksPopupOpensOnItsTabAndShowsTheCookbookContactsAndNews()
        {
            var run = new GameRun().ToMainScene();
            run.Frames(1);
            run.FinishCutscene();
            // Playing the end cutscene by name reaches the newspaper without doing the quests
            // first.
            Scene<CutsceneManager>().PlayCutsceneByName("Ep1_End");
            FinishEpisode(run);
            // Within six frames Cafe_Food leaves a tasks popup open. The popup is closed, and the
            // test waits until no cutscene runs and no tasks popup exists before reopening it on a
            // chosen tab.
            Scene<CutsceneManager>().PlayCutsceneByName("Cafe_Food");
            run.Frames(6);
            Click(Object.FindObjectOfType<TasksPopup>(), "CloseButton");
            run.Until(() => !Scene<CutsceneManager>().IsAnyCutsceneRunning() && Object.FindObjectOfType<TasksPopup>() == null);
            var popups = Project<PopupManager>();
            // The data names the starting tab, here the asset tab; the second argument is passed
            // as it stands.
            var tasks = popups.Show<TasksPopup>(new TasksPopupData("AssetTab", 1));
            run.Frames(2);
            var assets = Part(tasks, "AssetTab").GetComponent<AssetTab>();
            Assert.True(assets.gameObject.activeSelf);
            Assert.False(Part(tasks, "TasksTab").gameObject.activeSelf);
            // Turning a tab's toggle on shows that tab and hides the other, in both directions.
            Part(tasks, "TasksTab").GetComponent<TasksTab>().Toggle.isOn = true;
            Assert.False(assets.gameObject.activeSelf);
            assets.Toggle.isOn = true;
            Assert.False(Part(tasks, "TasksTab").gameObject.activeSelf);

            var cookbook = Object.FindObjectOfType<CookbookTab>();
            var items = cookbook.GetComponentsInChildren<CookbookItem>();
            // The cookbook lists foods 1 and 2 in that order. The close button starts disabled and
            // is enabled after six more frames.
            Assert.Equal(new[] { 1, 2 }, items.Select(i => i.Data.Id));
            Assert.False(Part(tasks, "CloseButton").GetComponent<Button>().enabled);
            run.Frames(6);
            Assert.True(Part(tasks, "CloseButton").GetComponent<Button>().enabled);
            var tip = cookbook.GetComponentInChildren<CookbookTip>(true);
            // Food 1's tip shows its name key and exactly one tip item. After going back, food 2's
            // tip shows none.
            Click(items[0], "Button");
            Assert.True(tip.gameObject.activeSelf);
            Assert.Equal("food.1.name", Part(tip, "FoodNameKey").GetComponent<LocalizedLabelUI>().localizationKey);
            Assert.Single(tip.GetComponentsInChildren<CookbookTipItem>());
            run.Frames(1);
            Click(tip, "BackButton");
            Click(items[1], "Button");
            run.Frames(1);
            Assert.Empty(tip.GetComponentsInChildren<CookbookTipItem>());

            // The news view replaces the cookbook, and its first item opens the first newspaper's
            // title.
            Click(assets, "NewsButton");
            run.Frames(1);
            Assert.False(cookbook.gameObject.activeSelf);
            Click(Object.FindObjectOfType<NewsItem>(), "Button");
            Assert.Equal("newspaper.1.title", Part(Object.FindObjectOfType<NewsInfo>(), "TitleKey").GetComponent<LocalizedLabelUI>().localizationKey);

            // The first contact's bio shows the chef's name key, and the age and job as plain
            // text.
            Click(assets, "ContactButton");
            run.Frames(1);
            Click(Object.FindObjectOfType<ContactItem>(), "Button");
            var bio = Object.FindObjectOfType<ContactBio>();
            Assert.Equal("character.chef", Part(bio, "CharacterNameKey").GetComponent<LocalizedLabelUI>().localizationKey);
            Assert.Equal("42", Part(bio, "CharacterAgeKey").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("Cook", Part(bio, "CharacterJobKey").GetComponent<TextMeshProUGUI>().text);
            run.NoErrors();
        }

        [Fact]
        public void TheToDoBadgeShowsWhileAQuestIsNewAndTheOpenTabFollowsTheStory()
        {
            var run = new GameRun().ToMainScene();
            var badges = Project<BadgeManager>();
            run.Frames(1);
            run.FinishCutscene();
            // The to-do badge is up after the intro. Pressing a task item clears it, and it
            // returns once the next quest starts after its cutscene, whose task is shown as
            // task.201.
            Assert.True(badges.HasBadge("taskpopup.todo"));
            Project<ExchangeManager>().SubmitExchange(new ExchangeData(ExchangeType.Score, 2, 2));
            Click(Object.FindObjectOfType<Hud>(), "TasksButton");
            run.Frames(1);
            Click(Object.FindObjectOfType<TaskItem>(), "Button");
            Assert.False(badges.HasBadge("taskpopup.todo"));
            run.Frames(1);
            Click(Object.FindObjectOfType<TaskItem>(), "Button");
            run.Frames(1);
            run.FinishCutscene();
            Assert.True(badges.HasBadge("taskpopup.todo"));
            Assert.Equal("task.201", Part(Object.FindObjectOfType<TaskItem>(), "DescriptionLabel").GetComponent<LocalizedLabelUI>().localizationKey);
            run.NoErrors();
        }

        [Fact]
        public void TheEpisodesEndShowsItsRewardsAndOffersTheNextQuestWhenClosedAndARestartReplaysItsScenes()
        {
            var run = new GameRun().ToMainScene();
            StartTimedTask(run);
            Project<ExchangeManager>().SubmitExchange(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 2000));
            Click(Object.FindObjectOfType<TimedTaskPopup>(), "FinishNowButton");
            FinishEpisode(run);
            int coins = Coins();
            var popups = Project<PopupManager>();
            var popup = Object.FindObjectOfType<EpisodeCompletePopup>();
            run.Frames(1);
            // While the popup is open, it shows the area-complete text and 300 coins have been
            // credited compared with the count taken just after FinishEpisode.
            Assert.Equal(EpisodeCompletePopup.AreaKey, popup.completeTextLocalizedLabelUI.localizationKey);
            Assert.Equal(coins + 300, Coins());
            var quests = Scene<QuestManager>().activeQuestCollection;
            // A click before eleven frames pass leaves the popup open. After them a click closes
            // it, but quest 3 appears only after eleven more frames, once the popup object is
            // destroyed.
            popup.OnPointerClick(null);
            Assert.True(popups.IsOpen<EpisodeCompletePopup>());
            run.Frames(11);
            popup.OnPointerClick(null);
            Assert.False(popups.IsOpen<EpisodeCompletePopup>());
            Assert.True(popup != null && quests.FindQuestById(3) == null);
            run.Frames(11);
            Assert.True(popup == null);
            Assert.Equal(QuestStateType.QuestAvailable, quests.FindQuestById(3).QuestState);
            Assert.Equal(2, Scene<ExtendedQuestManager>().ActiveAreaNo);
            // Coins still equal the earlier sum, so closing the popup pays no second reward.
            Assert.Equal(coins + 300, Coins());
            run.NoErrors();

            // The run reloaded from the save must reach exactly one cutscene newspaper without
            // errors.
            run = new GameRun(run.SaveFolder).ToMainScene();
            run.Until(() => Project<NewspaperManager>().CutsceneNewspapers.Count == 1);
            run.NoErrors();
        }
    }
}
