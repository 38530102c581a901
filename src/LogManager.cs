using System;
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using UnityEngine;

/// <summary>
/// The game's log. Each kind of log has its own level (set by LogInstaller); a log whose priority
/// reaches the level of its kind is printed to the game log when PrintLogs is set and handed to the
/// loggers listening on LogWritten (server, analytics, crash reports). A level of None turns its
/// kind off.
/// </summary>
public class LogManager
{
    public enum Kind
    {
        Action,
        State,
        Diff,
        Info,
        Warning,
        Error,
        Fatal
    }

    public static bool PrintLogs;
    public static LogPriority LogActionLevel;
    public static LogPriority LogDiffLevel;
    public static LogPriority LogStateLevel;
    public static LogPriority LogInfoLevel;
    public static LogPriority LogDebugLevel;
    public static LogPriority LogWarningLevel;
    public static LogPriority LogErrorLevel;
    public static LogPriority LogFatalLevel;

    /// <summary>Raised for every log that passes its level: kind, text, priority and extras.</summary>
    public static event Action<Kind, string, LogPriority, Dictionary<string, object>> LogWritten;

    /// <summary>Logs a player or game action by id, with the value it concerns.</summary>
    public static void LogAction(int actionId, int value = 0, Dictionary<string, object> extras = null,
        string objectName = null, int count = 0, LogPriority priority = LogPriority.NORMAL)
    {
        extras = Copy(extras);
        extras["ActionId"] = actionId;
        extras["Value"] = value;
        if (objectName != null)
            extras["Object"] = objectName;
        if (count != 0)
            extras["Count"] = count;
        Write(Kind.Action, LogActionLevel, priority, "Action " + actionId, extras);
    }

    /// <summary>Logs a state the game reached, by id.</summary>
    public static void LogState(int stateId, Dictionary<string, object> extras = null, int value = 0,
        LogPriority priority = LogPriority.NORMAL)
    {
        extras = Copy(extras);
        extras["StateId"] = stateId;
        extras["Value"] = value;
        Write(Kind.State, LogStateLevel, priority, "State " + stateId, extras);
    }

    /// <summary>Logs how a save section differs between two copies.</summary>
    public static void LogDiff(string section, Dictionary<string, object> extras, LogPriority priority = LogPriority.NORMAL)
    {
        Write(Kind.Diff, LogDiffLevel, priority, section, extras);
    }

    public static void sendLogEvent(string message, LogPriority priority = LogPriority.NORMAL, string className = null,
        string methodName = null, Dictionary<string, object> extras = null)
    {
        Write(Kind.Info, LogInfoLevel, priority, Describe(message, className, methodName), extras);
    }

    public static void sendLogWarningEvent(string message, LogPriority priority = LogPriority.NORMAL, string className = null,
        string methodName = null, Dictionary<string, object> extras = null)
    {
        Write(Kind.Warning, LogWarningLevel, priority, Describe(message, className, methodName), extras);
    }

    public static void sendLogErrorEvent(string message, LogPriority priority = LogPriority.ERROR, string className = null,
        string methodName = null, Dictionary<string, object> extras = null)
    {
        Write(Kind.Error, LogErrorLevel, priority, Describe(message, className, methodName), extras);
    }

    /// <summary>Logs a crash-grade failure, such as an exception nothing caught.</summary>
    public static void sendLogFatalEvent(string message, Dictionary<string, object> extras = null)
    {
        Write(Kind.Fatal, LogFatalLevel, LogPriority.MAXIMUM, message, extras);
    }

    /// <summary>Instance form of LogAction for classes that get the log injected.</summary>
    public void logAction(int actionId, int value)
    {
        LogAction(actionId, value);
    }

    private static string Describe(string message, string className, string methodName)
    {
        return className == null ? message : className + "." + methodName + ": " + message;
    }

    private static Dictionary<string, object> Copy(Dictionary<string, object> extras)
    {
        return extras != null ? new Dictionary<string, object>(extras) : new Dictionary<string, object>();
    }

    private static void Write(Kind kind, LogPriority level, LogPriority priority, string text, Dictionary<string, object> extras)
    {
        if (level == LogPriority.None || priority < level)
            return;

        extras = Copy(extras);
        LogExtraHandler.AddExtras(extras);

        if (PrintLogs)
        {
            var line = "[" + kind + "] " + text + (extras.Count > 0
                ? " {" + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) + "}" : string.Empty);
            if (kind >= Kind.Error)
                Debug.LogError(line);
            else if (kind == Kind.Warning)
                Debug.LogWarning(line);
            else
                Debug.Log(line);
        }

        LogWritten?.Invoke(kind, text, priority, extras);
    }
}
