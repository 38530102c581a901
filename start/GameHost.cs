// The host's part, as Unity plays it when the game is launched: it says what each scene that the code loads
// holds (the scene's root behaviours, as no scene files are written), opens the first scene, and runs frames.
// Everything that moves the game on from scene to scene is the game's own code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    public static class GameHost
    {
        /// <summary>The scene that the game opens with; its WelcomeSceneLoader loads "PreLoader".</summary>
        public const string FirstScene = "Welcome";

        /// <summary>For each scene name the code loads, the root objects it holds: name and behaviour.</summary>
        private static readonly Dictionary<string, (string Name, Type Behaviour)[]> Scenes = new Dictionary<string, (string, Type)[]>
        {
            { FirstScene, new[] { ("WelcomeSceneLoader", typeof(WelcomeSceneLoader)) } },
            { "PreLoader", new (string, Type)[0] },
        };

        /// <summary>Starts the game afresh, as a launch does: the engine is cleared (saved data stays) and the
        /// first scene is opened on the next frame.</summary>
        public static void Boot()
        {
            Engine.Reset();
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene(FirstScene);
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (!Scenes.TryGetValue(scene.name, out var roots))
            {
                Debug.LogError("Scene '" + scene.name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var (name, behaviour) in roots)
                Engine.AddBlank(new GameObject(name), behaviour);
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
