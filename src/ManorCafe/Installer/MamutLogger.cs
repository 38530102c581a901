/*
 * Ties the log system to the Mamut server, driven by two injected flags. With SyncLogs it queues
 * every written log line from Awake onward. After Flux is ready, it sends the queue every ten
 * seconds whenever the player is online. With UseServerSettings it applies the log levels from the
 * server's "LogSettings" once Flux is ready.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using GameServer;
using UnityEngine;
using Zenject;

namespace ManorCafe.Installer
{
    /// <summary>
    /// The server's logger. With UseServerSettings the log levels come from the server's
    /// "LogSettings" setting once signed in; with SyncLogs the logs written are sent to the server
    /// every SendPeriod seconds while signed in.
    /// </summary>
    public class MamutLogger : MonoBehaviour
    {
        private const string SettingsKey = "LogSettings";
        private const float SendPeriod = 10f;

        [Inject(Id = "UseServerSettings")] private bool _useServerSettings;
        [Inject(Id = "SyncLogs")] private bool _syncLogs;
        [Inject] private FluxManager _fluxManager;

        private readonly List<string> _pending = new List<string>();

        private void Awake()
        {
            // The handler is attached in Awake, before Flux is ready, so early logs are queued and
            // sent later.
            if (_syncLogs)
                LogManager.LogWritten += OnLogWritten;
        }

        private IEnumerator Start()
        {
            // Server settings and sending both wait for Flux. Until then, lines only pile up in
            // the queue.
            yield return new WaitUntil(_fluxManager.IsReady);
            if (_useServerSettings)
                ApplyServerSettings(_fluxManager.getSettings(SettingsKey));
            while (_syncLogs)
            {
                // While offline the queue keeps growing and is sent in full on the next online
                // pass.
                if (_fluxManager.IsOnline && _pending.Count > 0)
                {
                    MamutServer.AddLogs(_pending);
                    _pending.Clear();
                }
                // Real time is used, so sending continues when Time.timeScale is zero.
                yield return new WaitForSecondsRealtime(SendPeriod);
            }
        }

        private static void ApplyServerSettings(string json)
        {
            var settings = JsonUtility.FromJson<LogSettings>(json);
            // Settings that cannot be read leave the current levels unchanged.
            if (settings == null)
                return;
            LogManager.LogActionLevel = settings.LogActionLevel;
            LogManager.LogDiffLevel = settings.LogDiffLevel;
            LogManager.LogStateLevel = settings.LogStateLevel;
            LogManager.LogInfoLevel = settings.LogInfoLevel;
            LogManager.LogDebugLevel = settings.LogDebugLevel;
            LogManager.LogWarningLevel = settings.LogWarningLevel;
            LogManager.LogErrorLevel = settings.LogErrorLevel;
            LogManager.LogFatalLevel = settings.LogFatalLevel;
        }

        private void OnLogWritten(LogManager.Kind kind, string text, LogPriority priority, Dictionary<string, object> extras)
        {
            // Each line reads as the app UID, then "[kind/priority]", then the text, then
            // "{key=value, ...}" when extras exist. For example: "uid [Error/HIGH] msg {a=1}".
            _pending.Add(_fluxManager.GetFluxAppUID() + " [" + kind + "/" + priority + "] " + text
                + (extras.Count > 0 ? " {" + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) + "}" : string.Empty));
        }

        private void OnDestroy()
        {
            // Removing a handler that was never added does nothing, so this is fine when SyncLogs
            // was off.
            LogManager.LogWritten -= OnLogWritten;
        }
    }
}
