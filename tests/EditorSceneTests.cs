/*
 * Drives the editor and debug scenes end to end. Each test boots a GameRun to the main scene,
 * loads a test scene by name, and presses that scene's canvas buttons or debug popups. It then
 * polls with Until until the expected state appears. ToCutsceneTestScene is the shared setup for
 * the three cutscene tests. Managers are reached through the Project and Scene lookups imported
 * from GameRunScenes. Every test ends with NoErrors, so an error logged anywhere along the way
 * fails it.
 */
using com.calnero.puzzlecafe.TestScene;
using Match3;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.GameRunScenes;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class EditorSceneTests
    {
        /// <summary>Boots, then opens the cutscene test scene by name and waits for its curtain to lift.</summary>
        private static GameRun ToCutsceneTestScene()
        {
            var run = new GameRun().ToMainScene();
            SceneManager.LoadScene("CutsceneTestScene");
            // The null-conditional makes the condition false, rather than throwing, in frames
            // before the loader exists. Comparing with false instead of negating keeps a missing
            // loader from counting as ready.
            run.Until(() => run.ActiveScene == "CutsceneTestScene" && Object.FindObjectOfType<CutsceneTestSceneLoader>()?.curtain.activeSelf == false);
            return run;
        }

        [Fact]
        public void TheCutsceneTestScenePlaysALocalCutsceneJumpsToAQuestAndTogglesTheLocators()
        {
            var run = ToCutsceneTestScene();
            var canvas = Object.FindObjectOfType<CutsceneTestCanvasController>();
            canvas.cutsceneNameEnter.text = "Idle_MegWave";
            canvas.playLocalCutsceneButton.onClick.Invoke();
            // Pressing play disables the button at once. Each later step waits for it to become
            // interactable again as the sign that the cutscene has finished, so the next cutscene
            // never starts over a running one.
            Assert.False(canvas.playLocalCutsceneButton.interactable);
            run.Until(() => canvas.playLocalCutsceneButton.interactable);
            canvas.cutsceneNameEnter.text = "Cafe_Repair";
            canvas.playLocalCutsceneButton.onClick.Invoke();
            run.Until(() => canvas.playLocalCutsceneButton.interactable);
            // The raw play button is fed through the system clipboard. This list holds one
            // CharacterRotate command that turns Meg to 90 degrees, and the next assertion checks
            // that within one decimal place.
            GUIUtility.systemCopyBuffer = "[{commandName:'CharacterRotate',parameterList:[{name:'CharacterName',value:'Meg'},{name:'Rotation',value:'90'}]}]";
            canvas.playRawButton.onClick.Invoke();
            run.Until(() => canvas.playRawButton.interactable);
            Assert.Equal(90f, Scene<CharacterManager>().CreateOrGetCharacter("Meg").transform.eulerAngles.y, 1);
            // Table_Repair2 is the sprite expected on the map item after Cafe_Repair has played.
            // The server test below makes the same check to show that its cutscene ran too.
            Assert.Equal("Table_Repair2", Object.FindObjectOfType<MapItemVisualController>().transform.Find("Renderer").GetComponent<SpriteRenderer>().sprite.name);

            // The list is read once and polled afterwards. The wait below therefore relies on the
            // manager adding to this same list rather than replacing it.
            var newspapers = Project<NewspaperManager>().CutsceneNewspapers;
            Assert.Empty(newspapers);
            canvas.questId.text = "3";
            canvas.progressToQuestButton.onClick.Invoke();
            run.Until(() => newspapers.Count == 1);

            var marker = GameObject.Find("Door").transform.Find("Marker").gameObject;
            // Setting the toggle on and then off makes sure a change to off really happens even if
            // the toggle started on. A Unity Toggle raises no change when set to the value it
            // already has.
            canvas.locatorToggle.isOn = true;
            canvas.locatorToggle.isOn = false;
            Assert.False(marker.activeSelf);
            canvas.locatorToggle.isOn = true;
            Assert.True(marker.activeSelf);
            run.NoErrors();
        }

        [Fact]
        public void ACutsceneUploadedThroughTheContentToolsPlaysWhenReadBack()
        {
            var run = ToCutsceneTestScene();
            // Each cutscene is taken from the local CutsceneManager list by name and uploaded with
            // empty success and error callbacks, so nothing here waits on the upload. The
            // play-from-server presses below are what must find them.
            foreach (var name in new[] { "Cafe_Repair", "Idle_MegWave" })
                new CutsceneApiRequester().Create(Scene<CutsceneManager>().GetCutsceneDataList().Find(c => c.name == name), c => { }, e => { });
            var canvas = Object.FindObjectOfType<CutsceneTestCanvasController>();
            canvas.cutsceneNameEnter.text = "Idle_MegWave";
            canvas.playServerCutsceneButton.onClick.Invoke();
            Assert.False(canvas.playServerCutsceneButton.interactable);
            run.Until(() => canvas.playServerCutsceneButton.interactable);
            canvas.cutsceneNameEnter.text = "Cafe_Repair";
            canvas.playServerCutsceneButton.onClick.Invoke();
            run.Until(() => canvas.playServerCutsceneButton.interactable);
            Assert.Equal("Table_Repair2", Object.FindObjectOfType<MapItemVisualController>().transform.Find("Renderer").GetComponent<SpriteRenderer>().sprite.name);
            run.NoErrors();
        }

        [Fact]
        public void TheCutsceneEditorSceneShowsEveryAreaOnceTheManagersAreReady()
        {
            var run = ToCutsceneTestScene();
            Object.FindObjectOfType<CutsceneTestCanvasController>().loadCutsceneEditorButton.onClick.Invoke();
            // The scene counts as ready when it is active and shows three MapAreaComponent
            // objects. The two extra frames let work scheduled after that point run before
            // NoErrors reads the log.
            run.Until(() => run.ActiveScene == "CutsceneEditorSceneFixed" && Object.FindObjectsOfType<MapAreaComponent>().Length == 3);
            run.Frames(2);
            run.NoErrors();
        }

        [Fact]
        public void TheLevelTestMapsPlayButtonOpensTheLevelOrNoLevelPopup()
        {
            var run = new GameRun().ToMainScene();
            SceneManager.LoadScene("LevelTestMapScene");
            run.Frames(2);
            var button = Object.FindObjectOfType<LevelTestPlayButton>();
            Assert.Equal("1", button.levelNoText.text);
            var popups = Project<PopupManager>();
            button.StartLevel();
            Assert.True(popups.IsOpen<LevelEnterPopup>());
            // A fresh save shows level 1, and the play button opens LevelEnterPopup. After
            // SetLevelCheat(13), the same StartLevel call must open NoLevelPopup instead.
            Project<MockScoreManager>().SetLevelCheat(13);
            button.StartLevel();
            Assert.True(popups.IsOpen<NoLevelPopup>());
            run.NoErrors();
        }

        [Fact]
        public void DebugToolsPickABoardToolAndWalkACharacterToATap()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var chef = Scene<CharacterManager>().CreateNewInstanceOfCharacter("Chef");
            chef.gameObject.AddComponent<CharacterManualController>();
            // The tap is 100 pixels right of screen centre. The chef, driven by the added
            // CharacterManualController, must end within 0.01 world units of where that point maps
            // through the main camera.
            var tap = new Vector3(Screen.width / 2f + 100, Screen.height / 2f);
            Engine.Tap(tap);
            run.Until(() => Vector3.Distance(chef.transform.position, Camera.main.ScreenToWorldPoint(tap)) < 0.01f);

            Project<LoadingManager>().LoadMatch3Scene();
            run.Until(() => run.ActiveScene == "Match3Scene" && DebugManager.Instance != null && BoardManager.Instance != null);
            var popups = Project<PopupManager>();
            popups.Show<ActionSelectionPopup>().BombButtonClick();
            Assert.Equal(DebugActionMode.Bomb, DebugManager.Instance.actionMode);
            Assert.True(BoardManager.Instance.hammerColliders);
            // The popup is shown again for each button because a button click closes it, as the
            // last assertion checks. Bomb mode turns hammerColliders on and swap mode turns them
            // off.
            popups.Show<ActionSelectionPopup>().SwapButtonClick();
            Assert.Equal(DebugActionMode.Swap, DebugManager.Instance.actionMode);
            Assert.False(BoardManager.Instance.hammerColliders);
            Assert.False(popups.IsOpen<ActionSelectionPopup>());
            run.NoErrors();
        }
    }
}
