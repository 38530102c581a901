using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Adds the facts every log carries (the version of the level data in use) and turns exceptions
/// that reach the game log uncaught into fatal logs.
/// </summary>
public class LogExtraHandler : IInitializable, IDisposable
{
    public static int LevelVersionCode;
    public static long LevelUpdateTime;

    public static void AddExtras(Dictionary<string, object> extras)
    {
        if (LevelVersionCode != 0)
            extras["LevelVersionCode"] = LevelVersionCode;
        if (LevelUpdateTime != 0)
            extras["LevelUpdateTime"] = LevelUpdateTime;
    }

    public void Initialize()
    {
        Application.logMessageReceived += OnLogMessageReceived;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLogMessageReceived;
    }

    private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
            LogManager.sendLogFatalEvent(condition, new Dictionary<string, object> { { "StackTrace", stackTrace } });
    }
}
