using System;
using System.Collections.Generic;
using System.IO;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Boots the game through the host's own code, with its own save folder, and runs its
    /// frames. Errors and exceptions that the game logs are collected.</summary>
    public sealed class GameRun
    {
        public readonly List<string> Errors = new List<string>();
        public readonly string SaveFolder;

        public GameRun(string saveFolder = null, bool boot = true)
        {
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            // The last run's objects go (saving what they hold) before the save folder changes.
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", SaveFolder);
            // A new process starts with the game's once-a-session flags down.
            FluxCore.ExceptionPopup.IsFired = false;
            DiskFullPopup.IsFired = false;
            if (boot) GameHost.Boot(); else Engine.Reset();
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) Errors.Add(type + ": " + message + "\n" + stack);
            };
        }

        public void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Engine.Step(deltaTime);
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        public void Until(Func<bool> condition, int maxFrames = 600, float deltaTime = 0.1f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Engine.Step(deltaTime);
            Assert.True(condition(), "condition not reached; errors:\n" + string.Join("\n", Errors));
        }

        public string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

        public void NoErrors() { Assert.True(Errors.Count == 0, string.Join("\n", Errors)); }
    }
}
