// The host's part, as Unity plays it when the game is launched: it makes the project context from the
// project-wide installers (with the settings their serialized fields would hold), says what each scene that
// the code loads holds (its scene installers and root behaviours, as no scene files are written), opens
// the first scene, and runs frames. Everything that moves the game on from scene to scene is the game's own.
using System;
using System.Collections.Generic;
using System.Linq;
using Calnero.AssetBundles.ConditionalLoader;
using CutseneEditor;
using FluxCore;
using Match3;
using com.calnero.puzzlecafe;
using ManorCafe.Installer;
using PuzzleCafe.Installer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Start
{
    public static class GameHost
    {
        /// <summary>The scene that the game opens with; its WelcomeSceneLoader loads "PreLoader".</summary>
        public const string FirstScene = "Welcome";

        /// <summary>An object of a scene: its behaviours, and those that the scene binds into its container
        /// (as a ZenjectBinding on the object does), each with its id or none. It sits under the object named
        /// Parent, at Position there, or at the scene's root, at its Scale.</summary>
        private class SceneRoot
        {
            public string Name;
            public string Parent;
            public Vector3 Position;
            public Vector3 Scale = Vector3.one;
            public string Tag = "Untagged";
            public Type[] Behaviours = new Type[0];
            public (Type Component, string Id)[] Bindings = new (Type, string)[0];
            /// <summary>True where the scene names all the parts the object holds: asked for any other, it
            /// answers null, as Unity does.</summary>
            public bool Written;
        }

        private class SceneContents
        {
            public Type[] Installers = new Type[0];
            public SceneRoot[] Roots = new SceneRoot[0];
            /// <summary>The scene whose values its objects take, where it copies that scene's objects.</summary>
            public string Values;
        }

        /// <summary>The match-3 scene's managers and goal icons, each on its own root object.</summary>
        private static readonly Type[] Match3Managers =
        {
            typeof(StateManager), typeof(BoardManager), typeof(LimitManager), typeof(TargetManager), typeof(DropManager),
            typeof(ContainerManager), typeof(MatchManager), typeof(SpawnManager), typeof(GravityManager), typeof(ObstacleManager),
            typeof(BlockManager), typeof(GnomeManager), typeof(CarpetManager), typeof(WallManager), typeof(JamManager),
            typeof(BowlManager), typeof(PowerUpManager), typeof(ShuffleManager), typeof(HintManager), typeof(BoosterManager),
            typeof(PlayerControlManager), typeof(Match3TutorialManager), typeof(AnimationTracker), typeof(PoolManager),
            typeof(AutoPlayManager), typeof(MetricsManager), typeof(DebugManager), typeof(Match3SoundManager),
            typeof(TargetSprites),
        };

        /// <summary>The café as MainScene holds it, which the cutscene test and editor scenes copy: the camera, the
        /// main canvas with the HUD, and the map (its areas, with their items, locators and scenery).</summary>
        private static SceneRoot[] Cafe()
        {
            return new[]
            {
                new SceneRoot
                {
                    Name = "Main Camera", Tag = "MainCamera", Behaviours = new[] { typeof(Camera), typeof(IsometricCameraController), typeof(IsometricCamera) },
                    Bindings = new (Type, string)[] { (typeof(Camera), null), (typeof(IsometricCameraController), null), (typeof(IsometricCamera), null) },
                },
                new SceneRoot
                {
                    Name = "MainCanvas", Behaviours = new[] { typeof(Canvas), typeof(Hud), typeof(HudController), typeof(CutsceneSkipButton), typeof(SceneResourceHolder) },
                    Bindings = new (Type, string)[] { (typeof(Canvas), "MainUI"), (typeof(HudController), null) },
                },
                new SceneRoot { Name = "Area_1", Behaviours = new[] { typeof(MapAreaComponent) } },
                new SceneRoot { Name = "Door", Parent = "Area_1", Position = new Vector3(0, 0, -8), Behaviours = new[] { typeof(MapLocator) } },
                new SceneRoot { Name = "Counter", Parent = "Area_1", Position = new Vector3(4, 0, 0), Behaviours = new[] { typeof(MapLocator) } },
                new SceneRoot { Name = "Spawn", Parent = "Area_1", Position = new Vector3(0, 0, -10), Behaviours = new[] { typeof(MapLocatorGroupComponent) } },
                new SceneRoot { Name = "Scenery_1", Parent = "Area_1", Behaviours = new[] { typeof(NonItemSpriteVisual) } },
                new SceneRoot
                {
                    Name = "Table", Parent = "Area_1", Position = new Vector3(-4, 0, 2),
                    Behaviours = new[] { typeof(MapItemBase), typeof(MapItemVisualController), typeof(MapItemSkinController), typeof(Table) },
                },
                new SceneRoot { Name = "Seat_1", Parent = "Table", Position = new Vector3(-1, 0, 0), Behaviours = new[] { typeof(MapLocatorGroupComponent) } },
                new SceneRoot { Name = "Sit", Parent = "Seat_1", Position = new Vector3(0, 0.5f, 0), Behaviours = new[] { typeof(MapLocator) } },
                new SceneRoot { Name = "Stand", Parent = "Seat_1", Position = new Vector3(0, 0, -1), Behaviours = new[] { typeof(MapLocator) } },
                new SceneRoot { Name = "Seat_2", Parent = "Table", Position = new Vector3(1, 0, 0), Behaviours = new[] { typeof(MapLocatorGroupComponent) } },
                new SceneRoot { Name = "Sit", Parent = "Seat_2", Position = new Vector3(0, 0.5f, 0), Behaviours = new[] { typeof(MapLocator) } },
                new SceneRoot { Name = "Area_2", Position = new Vector3(20, 0, 0), Behaviours = new[] { typeof(MapAreaComponent) } },
                new SceneRoot { Name = "Scenery_2", Parent = "Area_2", Behaviours = new[] { typeof(NonItemSpriteVisual) } },
                new SceneRoot { Name = "Area_3", Position = new Vector3(40, 0, 0), Behaviours = new[] { typeof(MapAreaComponent) } },
            };
        }

        /// <summary>For each scene name the code loads, its scene installers and root objects.</summary>
        private static readonly Dictionary<string, SceneContents> Scenes = new Dictionary<string, SceneContents>
        {
            {
                FirstScene, new SceneContents
                {
                    Roots = new[]
                    {
                        new SceneRoot { Name = "WelcomeSceneLoader", Behaviours = new[] { typeof(WelcomeSceneLoader) } },
                        new SceneRoot { Name = "LoadingText", Behaviours = new[] { typeof(WelcomeSceneLoadingText) } },
                    },
                }
            },
            { "PreLoader", new SceneContents() },
            {
                "MainScene", new SceneContents
                {
                    Installers = new[] { typeof(MainSceneInstaller) },
                    Roots = new[]
                    {
                        new SceneRoot { Name = "MainObject", Behaviours = new[] { typeof(MainSceneLoader) } },
                        new SceneRoot { Name = "AutoPlayer", Behaviours = new[] { typeof(AutoPlayer) } },
                        new SceneRoot { Name = "LifeCounter", Behaviours = new[] { typeof(DropFloatController) } },
                    }.Concat(Cafe()).Append(new SceneRoot
                    {
                        Name = "TasksButton", Parent = "MainCanvas", Behaviours = new[] { typeof(Button), typeof(TasksButton), typeof(NewQuestIcon) },
                    }).ToArray(),
                }
            },
            {
                "Match3Scene", new SceneContents
                {
                    Installers = new[] { typeof(Match3SceneInstaller) },
                    // The canvas comes after the managers, so its difficulty widgets start once StateManager has loaded the level.
                    Roots = new[]
                        {
                            new SceneRoot { Name = "Main Camera", Tag = "MainCamera", Written = true, Behaviours = new[] { typeof(Camera) } },
                            // The board's background fills the screen behind the board (made first, so the squares lie in front of it).
                            new SceneRoot { Name = "Match3BackgroundComponent", Scale = new Vector3(100, 100, 1), Behaviours = new[] { typeof(Match3BackgroundComponent), typeof(SpriteRenderer) } },
                        }
                        .Concat(Match3Managers.Select(t => new SceneRoot { Name = t.Name, Behaviours = new[] { t } })).Concat(new[]
                        {
                            new SceneRoot
                            {
                                Name = "MainCanvas", Behaviours = new[] { typeof(Canvas), typeof(SettingsPanel), typeof(LevelDifficultyGameObjectEnabler), typeof(LevelDifficultyImageChanger),
                                    typeof(LevelDifficultyOutlineColorChanger), typeof(LevelDifficultyTextColorChanger), typeof(LevelDifficultyTextMeshOutlineChanger) },
                            },
                        }).ToArray(),
                }
            },
            {
                // The team's test scene for cutscenes: the café, with the test canvas (over the camera that it
                // holds still during a cutscene), the loader and the item hint.
                "CutsceneTestScene", new SceneContents
                {
                    Installers = new[] { typeof(CutsceneTestSceneInstaller) },
                    Values = "MainScene",
                    Roots = Cafe().Concat(new[]
                    {
                        new SceneRoot { Name = "TestCanvas", Parent = "Main Camera", Behaviours = new[] { typeof(CutsceneTestCanvasController) } },
                        new SceneRoot { Name = "Loader", Behaviours = new[] { typeof(CutsceneTestSceneLoader) } },
                        new SceneRoot { Name = "ItemHint", Parent = "MainCanvas", Behaviours = new[] { typeof(RectTransform), typeof(CutsceneTestSceneItemHint) } },
                    }).ToArray(),
                }
            },
            {
                // The team's cutscene editor: the café, with the raycast blocker on its camera, the loader and the
                // editor's panels.
                "CutsceneEditorSceneFixed", new SceneContents
                {
                    Installers = new[] { typeof(CutsceneTestSceneInstaller) },
                    Values = "MainScene",
                    Roots = Cafe().Concat(new[]
                    {
                        new SceneRoot { Name = "RaycastBlocker", Parent = "Main Camera", Behaviours = new[] { typeof(CutsceneEditorRaycastBlocker) } },
                        new SceneRoot { Name = "EventSystem", Behaviours = new[] { typeof(EventSystem) } },
                        new SceneRoot { Name = "Loader", Behaviours = new[] { typeof(CutsceneEditorSceneLoader) } },
                        new SceneRoot { Name = "LocatorSelection", Parent = "MainCanvas", Behaviours = new[] { typeof(CSELocatorSelectionController) } },
                        new SceneRoot { Name = "UpdatePanel", Parent = "MainCanvas", Behaviours = new[] { typeof(CSEUpdatePanelAssets) } },
                    }).ToArray(),
                }
            },
            {
                "LevelTestMapScene", new SceneContents
                {
                    Installers = new[] { typeof(LevelTestMapSceneInstaller) },
                    Roots = new[]
                    {
                        new SceneRoot { Name = "MainCanvas", Behaviours = new[] { typeof(Canvas) } },
                        new SceneRoot { Name = "PlayButton", Parent = "MainCanvas", Behaviours = new[] { typeof(LevelTestPlayButton) } },
                    },
                }
            },
            {
                "Match3EditorScene", new SceneContents
                {
                    Installers = new[] { typeof(Match3EditorSceneInstaller) },
                    Roots = new[] { new SceneRoot { Name = "FileManager", Behaviours = new[] { typeof(Match3Editor.FileManager) } } },
                }
            },
        };

        /// <summary>Starts the game afresh, as a launch does: the engine is cleared (saved data stays), the
        /// project context is built from the project installers and the first scene opens on the next frame.</summary>
        public static void Boot()
        {
            Engine.Reset();
            SceneManager.sceneLoaded += OnSceneLoaded;
            MakeProjectContext();
            SceneManager.LoadScene(FirstScene);
        }

        private static void MakeProjectContext()
        {
            var go = new GameObject("ProjectContext");
            go.SetActive(false);
            var context = go.AddComponent<ProjectContext>();
            var data = go.AddComponent<DataInstaller>();
            data.Settings = new DataSettings { EnableLocalLoad = true, EnableLocalSync = true, EnableCloudLoad = true, EnableCloudSync = true };
            var log = go.AddComponent<LogInstaller>();
            log.Settings = new LogSettings { PrintLogsToConsole = true };
            var mamut = go.AddComponent<MamutInstaller>();
            mamut.Settings = new MamutSettings { CheckPeriod = 5f, EnableOfflineMode = true, Platform = DevelopmentPlatform.UNITY };
            var bundles = go.AddComponent<AssetBundleInstaller>();
            bundles.BundleSettings = new AssetBundleManagerSettings();
            var project = go.AddComponent<ProjectInstaller>();
            context.Installers = new MonoInstaller[] { data, log, mamut, bundles, project };
            context.ScriptableObjectInstallers = new ScriptableObjectInstaller[] { Resources.Load<NewspaperSpriteCollectionInstaller>("Installers/NewspaperSpriteCollectionInstaller") };
            context.Run();
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (!Scenes.TryGetValue(scene.name, out var contents))
            {
                Debug.LogError("Scene '" + scene.name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            var made = new Dictionary<string, GameObject>();
            foreach (var root in contents.Roots)
            {
                var go = new GameObject(root.Name) { tag = root.Tag };
                if (root.Parent != null)
                    go.transform.SetParent(made[root.Parent].transform, false);
                else
                    go.SetActive(false);
                go.transform.localPosition = root.Position;
                go.transform.localScale = root.Scale;
                made[root.Name] = go;
                // Values a scene object's serialized fields hold, where the scene sets any, are in
                // data/Resources/Scenes/<scene>/<object>.json (<scene> is the one whose objects it copies, where it does).
                var values = Resources.Load<TextAsset>("Scenes/" + (contents.Values ?? scene.name) + "/" + root.Name);
                foreach (var behaviour in root.Behaviours)
                {
                    var component = root.Written ? go.AddComponent(behaviour) : Engine.AddBlank(go, behaviour);
                    if (values != null)
                        JsonUtility.FromJsonOverwrite(values.text, component);
                }
                foreach (var (component, id) in root.Bindings)
                {
                    var binding = go.AddComponent<ZenjectBinding>();
                    binding.Components = new[] { go.GetComponent(component) };
                    binding.Identifier = id;
                }
            }
            var sceneContextObject = new GameObject("SceneContext");
            sceneContextObject.SetActive(false);
            var sceneContext = sceneContextObject.AddComponent<SceneContext>();
            sceneContext.Installers = contents.Installers.Select(t => (MonoInstaller)sceneContextObject.AddComponent(t)).ToArray();
            sceneContextObject.SetActive(true);
            sceneContext.Run();
        }

        /// <summary>Runs frames in real time until Application.Quit() is called or the process is stopped.</summary>
        public static void Run()
        {
            bool quit = false;
            Application.quitting += () => quit = true;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit = true; };
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Step((float)(now - last));
                last = now;
                System.Threading.Thread.Sleep(16);
            }
        }
    }
}
