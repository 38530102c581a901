/*
 * Plays cutscenes in a booted MainScene and checks what their commands do to characters, the
 * camera, popups, the café and saved data. It also covers the parts they lean on: the character
 * manager, speech balloons, the dialog window, idle behaviour, customers and the scene resource
 * holder. Play takes a cutscene from the game's collection by name, and PlayRaw builds one from a
 * JSON command list. Done then runs frames until a given 1-based command has completed, so a test
 * can inspect the world between commands. Most tests start from AtRest, which lets the opening
 * cutscene finish so it cannot overlap the one under test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.calnero.core.assetloader;
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;
using Zenject;
using static Game.Tests.GameRunScenes;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class CutsceneTests
    {
        /// <summary>
        /// Looked up on each use rather than cached, so after a scene load it refers to that
        /// scene's manager.
        /// </summary>
        private static CutsceneManager Cutscenes { get { return Scene<CutsceneManager>(); } }

        /// <summary>Boots into MainScene and plays the story's first cutscene (if it starts) through, so the café is at rest.</summary>
        private static GameRun AtRest()
        {
            var run = new GameRun().ToMainScene();
            // Three frames give the opening cutscene time to start, so FinishCutscene has it to
            // play through.
            run.Frames(3);
            return run.FinishCutscene();
        }

        /// <summary>
        /// Creates the character when none of that name exists yet, so a test can ask for
        /// characters a cutscene has not spawned.
        /// </summary>
        private static Character Get(string name) { return Scene<CharacterManager>().CreateOrGetCharacter(name); }

        /// <summary>
        /// World position of the named locator, the spot the cutscenes move characters and the
        /// camera to.
        /// </summary>
        private static Vector3 At(string locator) { return Scene<LocatorLoader>().GetLocator(1, locator).transform.position; }

        private static Cutscene Play(string name)
        {
            Cutscenes.PlayCutsceneByName(name);
            // currentCutscene is read right after the call, so it is the cutscene just started.
            return Cutscenes.currentCutscene;
        }

        /// <summary>Plays a list of commands written as the cutscene collection writes them.</summary>
        private static Cutscene PlayRaw(string commands)
        {
            // The text is spliced in as the data field of a cutscene called Raw, so it must be a
            // JSON array of command objects.
            Cutscenes.PlayCutsceneByData(JsonUtility.FromJson<CutsceneData>("{name:'Raw',data:" + commands + "}"));
            return Cutscenes.currentCutscene;
        }

        /// <summary>Runs frames until the cutscene's command number n has completed.</summary>
        private static void Done(GameRun run, Cutscene cutscene, int n)
        {
            // n counts from 1, so Done(run, c, 1) waits on commandList[0].
            run.Until(() => cutscene.commandList[n - 1].CurrentState == CutsceneCommand.State.Completed);
        }

        private static bool InState(Character character, string state) { return character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }

        /// <summary>
        /// Returns null when the balloon is hidden, so a closed balloon is told apart from an empty
        /// line.
        /// </summary>
        private static string Said(Character character) { return character.SpeechBalloon.isActiveAndEnabled ? character.SpeechBalloon.transform.Find("Text").GetComponent<Text>().text : null; }

        /// <summary>
        /// Offset from the screen centre in pixels; zero means the point is centred on screen.
        /// </summary>
        private static Vector2 OnScreen(Vector3 point) { return Camera.main.WorldToScreenPoint(point) - new Vector3(Screen.width / 2f, Screen.height / 2f); }

        /// <summary>
        /// Uses the first MapItemVisualController found, which these tests treat as the café table.
        /// </summary>
        private static SpriteRenderer TableSprite() { return Object.FindObjectOfType<MapItemVisualController>().transform.Find("Renderer").GetComponent<SpriteRenderer>(); }

        private static void EnterName(GameRun run)
        {
            run.Until(() => Object.FindObjectOfType<NameEnterPopup>() != null);
            run.Frames(1);
            Click(Object.FindObjectOfType<NameEnterPopup>(), "OKButton");
        }

        [Fact]
        public void PlayingACutsceneRunsItsCommandsInOrderBetweenItsSignals()
        {
            var run = AtRest();
            var signals = new List<bool>();
            // Each CutsceneSignal records whether it marks the start (true) or the end (false).
            Scene<SignalBus>().Subscribe<CutsceneSignal>(s => signals.Add(s.IsStarted));
            bool done = false;
            Cutscenes.PlayCutsceneByName("Idle_MegWave").Then(() => done = true);
            var commands = Cutscenes.currentCutscene.commandList;
            // The start signal and the first command's Started state are both in place when
            // PlayCutsceneByName returns, while the second command is still Idle.
            Assert.Equal(new[] { true }, signals);
            Assert.Equal(CutsceneCommand.State.Started, commands[0].CurrentState);
            Assert.Equal(CutsceneCommand.State.Idle, commands[1].CurrentState);
            run.Until(() => done);
            // Exactly one end signal follows, and the manager then reports nothing running.
            Assert.Equal(new[] { true, false }, signals);
            Assert.False(Cutscenes.IsAnyCutsceneRunning());

            // A command name with no implementation fails at once with this message and leaves no
            // cutscene running.
            var broken = new CutsceneData(99, "Broken") { data = { new CutsceneCommandData { commandName = "NoSuchCommand" } } };
            var e = Assert.Throws<Exception>(() => Cutscenes.PlayCutsceneByData(broken));
            Assert.Equal("Cutscene command implementation not found for NoSuchCommand", e.Message);
            Assert.False(Cutscenes.IsAnyCutsceneRunning());
            run.NoErrors();
        }

        [Fact]
        public void ASkippedCutscenePlaysInstantlyUntilACommandThatCannotBeSkipped()
        {
            var run = AtRest();
            var cutscene = Play("Cafe_Camera");
            var skip = Object.FindObjectOfType<CutsceneSkipButton>().transform.Find("_button").gameObject;
            run.Frames(2);
            // The skip button shows two frames into the cutscene.
            Assert.True(skip.activeSelf);
            skip.GetComponent<Button>().onClick.Invoke();
            // Skipping runs commands instantly, so within five frames the name popup is up with
            // the camera, zoom and Meg already at their end states.
            run.Until(() => Object.FindObjectOfType<NameEnterPopup>() != null, 5);
            Assert.Equal(Vector2.zero, OnScreen(At("Counter")));
            Assert.Equal(3f, Camera.main.orthographicSize);
            Assert.Equal(At("Counter"), Get("Meg").transform.position);
            // Back in Normal mode with the skip button hidden: the name-entry command cannot be
            // skipped and waits for the player.
            Assert.Equal(ExecutionMode.Normal, cutscene.ExecutionMode);
            Assert.False(skip.activeSelf);

            EnterName(run);
            // Skip is offered again for the remaining commands, which play at normal speed and so
            // are still running ten frames later.
            Assert.True(skip.activeSelf);
            run.Frames(10);
            Assert.True(Cutscenes.IsAnyCutsceneRunning());
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            Assert.False(skip.activeSelf);

            var turn = "[{commandName:'CharacterRotate',parameterList:[{name:'CharacterName',value:'Meg'},{name:'Rotation',value:'90'}]}]";
            // After one full play, skipping a second play must still leave Meg turned to 90
            // degrees. Precision 1 compares to one decimal place.
            PlayRaw(turn);
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            PlayRaw(turn);
            run.Frames(2);
            skip.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(90f, Get("Meg").transform.eulerAngles.y, 1);
            PlayRaw("[{commandName:'CharacterRandomSpeech',parameterList:[{name:'BubbleNames',value:'Greeting'}]}]");
            run.Frames(2);
            skip.GetComponent<Button>().onClick.Invoke();
            // Skipping a random speech ends the cutscene at once, but Meg's balloon closes only
            // later, and Chef never speaks.
            Assert.False(Cutscenes.IsAnyCutsceneRunning());
            run.Until(() => Said(Get("Meg")) == null);
            run.Frames(1);
            Assert.Null(Said(Get("Chef")));
            run.NoErrors();
        }

        [Fact]
        public void StartupReappliesWhatTheCommandsLeftAndCompletesTheRestAtOnce()
        {
            var run = AtRest();
            var cutscene = Cutscenes.GetCutscene("Cafe_Scene");
            // In Startup mode the cutscene completes inside Start and re-applies the state its
            // commands leave: table sprite and base, the newspaper and the skin selection.
            cutscene.ExecutionMode = ExecutionMode.Startup;
            bool done = false;
            cutscene.Start().Then(() => done = true);
            Assert.True(done);
            Assert.Equal("Table_Repair1", TableSprite().sprite.name);
            Assert.True(Object.FindObjectOfType<MapItemVisualController>().transform.Find("Base").gameObject.activeSelf);
            Assert.Contains(Project<NewspaperManager>().CutsceneNewspapers, n => n.Title == "newspaper.2.title");
            Assert.Equal(0, Project<SkinInfoManager>().GetSelectedSkin(1));
            // Ten frames later there is still no popup, no customer and no Match3Scene load, all
            // of which a normal play of Cafe_Scene produces.
            run.Frames(10);
            Assert.False(Project<PopupManager>().IsAnyPopupOpen());
            Assert.Empty(Object.FindObjectsOfType<CustomerAI>());
            Assert.Equal("MainScene", run.ActiveScene);
        }

        [Fact]
        public void CharacterCommandsMoveSeatTurnAnimateAndVoiceTheCharacters()
        {
            var run = AtRest();
            // The opening commands run within Play: Meg is placed at the door, Chef is turned to
            // 180 degrees at the counter, and Meg is already walking.
            var c = Play("Cafe_Characters");
            Character meg = Get("Meg"), chef = Get("Chef");
            Assert.Equal(At("Door"), meg.transform.position);
            Assert.Equal(180f, chef.transform.eulerAngles.y, 1);
            Assert.Equal(At("Counter"), chef.transform.position);
            Assert.True(meg.IsMoving);
            // Command 3 brings Meg to the counter. Commands 4 and 5 walk Chef to the door and
            // back.
            Done(run, c, 3);
            Assert.Equal(At("Counter"), meg.transform.position);
            Done(run, c, 4);
            Assert.Equal(At("Door"), chef.transform.position);
            Done(run, c, 5);
            Assert.Equal(At("Counter"), chef.transform.position);
            Done(run, c, 6);
            // Command 6 seats Meg on Seat_1's Sit point, eating, with a dish.
            Assert.True(meg.CharacterAI.IsSitting());
            Assert.Equal(GameObject.Find("Seat_1").transform.Find("Sit").position, meg.transform.position);
            Assert.True(InState(meg, "SitEat") && meg.CharacterAI.HasDish());
            Done(run, c, 9);
            // By command 9, Chef sits speaking at Seat_2 and Meg has stood up at the Stand object.
            Assert.True(InState(chef, "SitSpeak"));
            Assert.Equal(GameObject.Find("Seat_2").transform.Find("Sit").position, chef.transform.position);
            Assert.False(meg.CharacterAI.IsSitting());
            Assert.Equal(GameObject.Find("Stand").transform.position, meg.transform.position);
            Done(run, c, 10);
            Assert.Equal(90f, meg.transform.eulerAngles.y, 1);
            Done(run, c, 11);
            var toDoor = At("Door") - meg.transform.position;
            // Command 11 turns Meg toward the door on the ground plane only, with the direction's
            // height dropped, and starts her wave.
            Assert.Equal(Quaternion.LookRotation(new Vector3(toDoor.x, 0, toDoor.z)).eulerAngles.y, meg.transform.eulerAngles.y, 1);
            Assert.True(InState(meg, "Wave"));
            Done(run, c, 12);
            Assert.True(InState(meg, "Clap"));
            // Clap is still playing 15 frames later.
            run.Frames(15);
            Assert.True(InState(meg, "Clap"));
            Done(run, c, 14);
            // Command 14 starts Meg's greeting, and Chef answers while it is still showing.
            Assert.StartsWith("Hello", Said(meg));
            run.Until(() => Said(chef) == "Welcome to the café.");
            Done(run, c, 15);
            Assert.StartsWith("Hello", Said(meg));
            Done(run, c, 16);
            Assert.Equal("Soup's on!", Said(chef));
            Done(run, c, 17);
            Assert.Equal("That tickles!", Said(meg));
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            // Unity's overloaded == reports the destroyed Chef as null once the cutscene has
            // ended.
            Assert.True(chef == null);
            // CharacterPutDish for a character that no longer exists finishes at once and leaves
            // nothing running.
            PlayRaw("[{commandName:'CharacterPutDish',parameterList:[{name:'CharacterName',value:'Chef'},{name:'FoodId',value:'1'}]}]");
            Assert.False(Cutscenes.IsAnyCutsceneRunning());
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as decimal separator, so the duration "0.5" must be parsed
            // independently of culture. The culture is restored before any frame runs.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            PlayRaw("[{commandName:'CharacterRandomPlayAnimation',parameterList:[{name:'CharacterName',value:'Meg'},{name:'AnimationNames',value:'Cheer'},{name:'Durations',value:'0.5'}]}]");
            CultureInfo.CurrentCulture = culture;
            // The wait is capped at 20 frames, so a misread duration fails here.
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning(), 20);
            run.NoErrors();
        }

        [Fact]
        public void CameraCommandsMoveZoomShakeAndFollow()
        {
            var run = AtRest();
            var c = Play("Cafe_Camera");
            // Ten frames into the pan, the counter is not yet centred.
            run.Frames(10);
            Assert.NotEqual(Vector2.zero, OnScreen(At("Counter")));
            Done(run, c, 1);
            Assert.Equal(Vector2.zero, OnScreen(At("Counter")));
            Done(run, c, 2);
            Assert.Equal(3f, Camera.main.orthographicSize);
            var rest = Camera.main.transform.position;
            var shaken = rest;
            // The camera position captured as the shake completes must equal its resting position.
            c.commandList[2].OnCompleted.Then(() => shaken = Camera.main.transform.position);
            run.Frames(2);
            Assert.NotEqual(rest, Camera.main.transform.position);
            Done(run, c, 3);
            Assert.Equal(rest, shaken);
            var meg = Get("Meg");
            run.Frames(10);
            Assert.NotEqual(At("Counter"), meg.transform.position);
            // Meg walks away from the counter while the camera follows, keeping her centred to
            // three decimal places.
            Assert.Equal(0f, OnScreen(meg.transform.position).magnitude, 3);
            Done(run, c, 5);
            Assert.Equal(At("Counter"), meg.transform.position);
            EnterName(run);
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            run.NoErrors();
        }

        [Fact]
        public void ADialogShowsEachLineWithItsSpeakerOneATapAndEnds()
        {
            // A fresh run rather than AtRest, because the opening cutscene's dialog is what is
            // tested.
            var run = new GameRun().ToMainScene();
            run.Until(() => Object.FindObjectOfType<DialogWindow>() != null);
            var window = Object.FindObjectOfType<DialogWindow>();
            Assert.Equal("Welcome home! This old café is ours now.", window.Line.text);
            Assert.Equal("Meg", window.SpeakerName.text);
            Assert.Equal("Meg", window.SpeakerImage.sprite.name);
            window.NextButton.onClick.Invoke();
            Assert.Equal("Let's get it ready for guests.", window.Line.text);
            window.NextButton.onClick.Invoke();
            // The tap after the last line destroys the window, which Unity's == then reports as
            // null, and the cutscene ends.
            run.Until(() => window == null && !Cutscenes.IsAnyCutsceneRunning());
            run.NoErrors();
        }

        [Fact]
        public void FlowCommandsRunSubCutscenesWaitsTransitionsADialogAndTheCafe()
        {
            var run = AtRest();
            // This scene has no transition effect, so the transition fails: the cutscene ends at
            // once with a single error logged.
            PlayRaw("[{commandName:'CutsceneWait'},{commandName:'SomeTimeLaterTransition',parameterList:[{name:'IsHideMode',value:'false'}]}]");
            Assert.False(Cutscenes.IsAnyCutsceneRunning());
            Assert.Contains("SomeTimeLaterTransEffect not found", run.Errors.Single());
            // Cleared so the closing NoErrors check sees only what follows.
            run.Errors.Clear();
            var c = Play("Cafe_Flow");
            Assert.Equal("Table_Repair2", TableSprite().sprite.name);
            // GameObject.Find only finds active objects, so a false result means Base is hidden or
            // gone.
            Assert.False(GameObject.Find("Base"));
            // The first two commands complete within Play itself.
            Assert.True(c.commandList.Take(2).All(command => command.CurrentState == CutsceneCommand.State.Completed));
            run.Frames(15);
            Assert.Equal(CutsceneCommand.State.Started, c.commandList[2].CurrentState);
            Done(run, c, 3);
            var mask = GameObject.Find("SomeTimeLaterCanvas").GetComponentInChildren<SomeTimeLaterTransEffect>(true).mask as RectTransform;
            // The mask width reads 7500 after command 3, 0 after command 4 and 7500 again after
            // command 5.
            Assert.Equal(7500f, mask.sizeDelta.x);
            Done(run, c, 4);
            Assert.Equal(0f, mask.sizeDelta.x);
            Done(run, c, 5);
            Assert.Equal(7500f, mask.sizeDelta.x);
            run.Until(() => Object.FindObjectOfType<DialogWindow>() != null);
            run.Until(() =>
            {
                // Taps Next on every frame until command 6 completes. The null check covers frames
                // with no window open.
                Object.FindObjectOfType<DialogWindow>()?.NextButton.onClick.Invoke();
                return c.commandList[5].CurrentState == CutsceneCommand.State.Completed;
            });
            // The camera passes x 9000 and is then centred on the counter while NewDayPopup is up.
            // The cutscene ends only after that popup is hidden.
            run.Until(() => Camera.main.transform.position.x > 9000f);
            run.Until(() => Project<PopupManager>().IsOpen<NewDayPopup>());
            Assert.Equal(Vector2.zero, OnScreen(At("Counter")));
            Assert.True(Cutscenes.IsAnyCutsceneRunning());
            Project<PopupManager>().Hide<NewDayPopup>();
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            run.NoErrors();
        }

        [Fact]
        public void SceneCommandsAskThePlayerChangeTheCafeAndStartAMatch3Level()
        {
            var run = AtRest();
            var popups = Project<PopupManager>();
            var c = Play("Cafe_Scene");
            // Command 1 spawns a sparkle and removes it on completion; "(Clone)" is the suffix
            // Unity gives instantiated objects.
            Assert.NotNull(GameObject.Find("Sparkle(Clone)"));
            Done(run, c, 1);
            Assert.False(GameObject.Find("Sparkle(Clone)"));
            run.Frames(1);
            var selection = Object.FindObjectOfType<SkinSelectionUIController>();
            // Next previews Table_Skin1 on the table before anything is confirmed.
            Click(selection, "NextButton");
            Assert.Equal("Table_Skin1", TableSprite().sprite.name);
            Click(selection, "ConfirmButton");
            // Confirm records skin 1 and starts a collect-earning tween, which is gone once
            // command 3 completes.
            Assert.Equal(1, Project<SkinInfoManager>().GetSelectedSkin(1));
            Assert.NotNull(Object.FindObjectOfType<CollectEarningTween>());
            Done(run, c, 3);
            Assert.False(Object.FindObjectOfType<CollectEarningTween>());
            run.Until(() => Object.FindObjectOfType<SkinSelectionUIController>() != null);
            run.Frames(1);
            Click(Object.FindObjectOfType<SkinSelectionUIController>(), "ConfirmButton");
            // The second selection is confirmed without pressing Next, so skin 0 is stored.
            Assert.Equal(0, Project<SkinInfoManager>().GetSelectedSkin(1));
            run.Until(() => popups.IsOpen<NewspaperPopup>());
            run.Frames(1);
            popups.Hide<NewspaperPopup>();
            EnterName(run);
            Assert.NotEmpty(Object.FindObjectsOfType<CustomerAI>());
            // Once the name is entered, the customers are already seated rather than walking in.
            Assert.True(Object.FindObjectsOfType<CustomerAI>().All(customer => customer.IsSitting()));
            run.Until(() => Object.FindObjectOfType<PetNameEnterPopup>() != null);
            run.Frames(1);
            Click(Object.FindObjectOfType<PetNameEnterPopup>(), "OKButton");
            // After the pet name, the table is back to Table_Repair1 with its Base, and then the
            // match-3 level loads.
            Assert.Equal("Table_Repair1", TableSprite().sprite.name);
            Assert.True(GameObject.Find("Base"));
            run.Until(() => run.ActiveScene == "Match3Scene");
            run.NoErrors();
        }

        [Fact]
        public void CustomersWalkToTheirSeatsEatGestureAndLeave()
        {
            var run = AtRest();
            Scene<CustomerManager>().ForceSpawnCustomerGroup(false);
            run.Frames(1);
            var customers = Object.FindObjectsOfType<CustomerAI>();
            Assert.NotEmpty(customers);
            // Every new customer appears at the Spawn object.
            Assert.All(customers, customer => Assert.Equal(GameObject.Find("Spawn").transform.position, customer.transform.position));
            run.Until(() => customers.All(customer => customer.IsSitting()));
            var seats = customers.Select(customer => customer.GetCurrentLocator().GetSitLocator().transform.position).ToList();
            // Seat points are distinct, so no two customers share a seat.
            Assert.Equal(seats.Distinct().Count(), customers.Length);
            Assert.Equal(seats, customers.Select(customer => customer.transform.position));
            var sit = customers[0].GetComponent<Animator>().GetBehaviour<SitState>();
            // Reflection reads SitState's private trigger list, in which exactly one entry must
            // equal SitHandRaise.
            Assert.Single((List<string>)typeof(SitState).GetField("_sitVariationTriggers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sit), "SitHandRaise".Equals);
            var gestures = new[] { "SitEat", "Speak", "SitHandRaise" };
            // Waits up to 400 frames for any customer to start a gesture, and all must still be
            // seated when one does.
            run.Until(() => customers.Any(customer => gestures.Any(customer.GetComponent<Animator>().GetBool)), 400);
            Assert.True(customers.All(customer => customer.IsSitting()));
            // Waits up to 900 frames for every customer to leave and be destroyed, after which the
            // table is free.
            run.Until(() => customers.All(customer => customer == null), 900);
            Assert.True(Object.FindObjectOfType<Table>().IsFree());
            run.NoErrors();
        }

        [Fact]
        public void ACharacterPlaysItsIdleCutscenesAndAnswersATap()
        {
            var run = AtRest();
            // Destroying Meg and asking for her again gives a new Meg, whose idle cutscenes start
            // from the beginning.
            Scene<CharacterManager>().DestroyCharacter("Meg");
            run.Frames(1);
            var meg = Get("Meg");
            run.Frames(1);
            // The new Meg opens with Cheer. Wave then starts, ends and returns, so the idle
            // cutscenes repeat.
            Assert.True(InState(meg, "Cheer"));
            run.Until(() => InState(meg, "Wave"));
            run.Until(() => !InState(meg, "Wave"));
            run.Until(() => InState(meg, "Wave"));
            // OnMouseDown is private, so it is called through reflection instead of a simulated
            // click.
            var tap = typeof(CutsceneAI).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            tap.Invoke(meg.GetComponent<CutsceneAI>(), null);
            // The first tap shows her line and the second tap closes it.
            Assert.Equal("That tickles!", Said(meg));
            tap.Invoke(meg.GetComponent<CutsceneAI>(), null);
            Assert.Null(Said(meg));
            run.NoErrors();
        }

        [Fact]
        public void SceneryShowsEachAreasStateAndTheHolderGivesTheSceneParts()
        {
            var run = new GameRun().ToMainScene();
            SpriteAtlas nice = null, messy = null;
            // Both atlases come from the collections bundle, so their sprites can be compared by
            // reference.
            Project<IAssetLoader>().LoadAsset<SpriteAtlas>("collections", "Nice", atlas => nice = atlas);
            Project<IAssetLoader>().LoadAsset<SpriteAtlas>("collections", "Messy", atlas => messy = atlas);
            // Waits until both atlases have loaded and every scenery visual has a sprite.
            run.Until(() => nice != null && messy != null && Object.FindObjectsOfType<NonItemSpriteVisual>().All(v => v.GetRenderers()[0].sprite != null));
            var scenery = Object.FindObjectsOfType<NonItemSpriteVisual>().ToDictionary(v => v.name, v => v.GetRenderers()[0].sprite);
            // Scenery_1 must show the Nice atlas floor and Scenery_2 the Messy one, as the very
            // Sprite instances the atlases hand out.
            Assert.Same(nice.GetSprite("floor_1"), scenery["Scenery_1"]);
            Assert.Same(messy.GetSprite("floor_2"), scenery["Scenery_2"]);
            Assert.Same(Object.FindObjectOfType<HudController>(), SceneResourceHolder.Instance.Hud);
            Assert.Same(Camera.main, SceneResourceHolder.Instance.GetMainCamera());
            // ItemRoot is the transform of area 1.
            Assert.Same(Object.FindObjectsOfType<MapAreaComponent>().Single(a => a.AreaNo == 1).transform, SceneResourceHolder.Instance.ItemRoot);
            run.NoErrors();
        }

        [Fact]
        public void TheCharacterManagerMakesFindsHidesAndShowsCharactersByName()
        {
            var run = AtRest();
            var characters = Scene<CharacterManager>();
            var chef = characters.CreateOrGetCharacter("Chef");
            Assert.Same(chef, characters.CreateOrGetCharacter("Chef"));
            characters.HideCharacters("A");
            // Characters are hidden under two keys, and one created while hidden starts hidden
            // too.
            characters.HideCharacters("B");
            var guest = characters.CreateCharacter("Guest", "Chef");
            Assert.False(chef.GetComponent<SpriteRenderer>().enabled || guest.GetComponent<SpriteRenderer>().enabled);
            characters.ShowCharacters("A");
            // Showing key A alone keeps Chef hidden while key B still applies; showing both
            // restores both characters.
            Assert.False(chef.GetComponent<SpriteRenderer>().enabled);
            characters.ShowCharacters("B");
            Assert.True(chef.GetComponent<SpriteRenderer>().enabled && guest.GetComponent<SpriteRenderer>().enabled);
            characters.DestroyCharacter("Chef");
            run.Frames(1);
            // After DestroyCharacter and one frame, the name yields a new character.
            Assert.NotSame(chef, characters.CreateOrGetCharacter("Chef"));
            var copy = characters.CreateNewInstanceOfCharacter("Chef");
            // The result of CreateNewInstanceOfCharacter becomes the one the name returns.
            Assert.Same(copy, characters.CreateOrGetCharacter("Chef"));
            run.NoErrors();
        }

        [Fact]
        public void TheHudStepsAsideWhileACutscenePlays()
        {
            var run = AtRest();
            var bottom = Object.FindObjectOfType<HudController>().Hud.transform.Find("BottomArea").gameObject;
            Assert.True(bottom.activeSelf);
            Play("Idle_MegWave");
            // The bottom area hides as the cutscene starts and returns when it ends.
            Assert.False(bottom.activeSelf);
            run.Until(() => !Cutscenes.IsAnyCutsceneRunning());
            Assert.True(bottom.activeSelf);
            run.NoErrors();
        }

        [Fact]
        public void ASpeechBalloonShowsFollowsItsCharacterAndCloses()
        {
            var run = AtRest();
            var meg = Get("Meg");
            var balloon = meg.SpeechBalloon;
            bool closed = false;
            // With duration 0 the balloon is still up 20 frames later. The callback runs when it
            // is closed.
            balloon.Show("Hi", 0, () => closed = true);
            Assert.Equal("Hi", Said(meg));
            meg.SetPosition(At("Counter"));
            run.Frames(20);
            // Its x position tracks Meg's head point in screen space.
            Assert.Equal(Camera.main.WorldToScreenPoint(meg.HeadEndPoint.position).x, balloon.transform.position.x, 1);
            Click(balloon, "Button");
            Assert.True(closed);
            Assert.Null(Said(meg));
            // With duration 1 the balloon closes by itself within 12 frames, without a tap.
            balloon.Show("Bye", 1);
            run.Frames(12);
            Assert.Null(Said(meg));
            run.NoErrors();
        }

        [Fact]
        public void FoodUnlockOpensTheCookbookAndUnlocksTheFoodWhenItCloses()
        {
            var run = AtRest();
            var c = Play("Cafe_Food");
            run.Frames(2);
            // The food unlock opens TasksPopup, and food 2 stays locked while it is open.
            Assert.True(Project<PopupManager>().IsOpen<TasksPopup>());
            Assert.False(Project<FoodManager>().IsUnlocked(2));
            Project<PopupManager>().Hide<TasksPopup>();
            // Closing the popup completes command 1, which unlocks food 2.
            Done(run, c, 1);
            Assert.True(Project<FoodManager>().IsUnlocked(2));
            run.NoErrors();
        }
    }
}
