using FluxCore;
using UnityEngine;

namespace ManorCafe.Installer
{
    /// <summary>
    /// Default of None for every level means nothing is logged until the inspector or server
    /// settings raise it.
    /// </summary>
    [System.Serializable]
    public class LogSettings
    {
        /// <summary>
        /// Regular log level for when the app is installed on a remote device
        /// </summary>
        [Header("Log Levels")]
        public LogPriority LogActionLevel = LogPriority.None;
        public LogPriority LogDiffLevel = LogPriority.None;
        public LogPriority LogStateLevel = LogPriority.None;

        /// <summary>
        /// Log level for Dev purposes
        /// </summary>
        [Header("Dev Log Levels")]
        public LogPriority LogInfoLevel = LogPriority.None;
        public LogPriority LogDebugLevel = LogPriority.None;
        public LogPriority LogWarningLevel = LogPriority.None;
        public LogPriority LogErrorLevel = LogPriority.None;
        public LogPriority LogFatalLevel = LogPriority.None;

        /// <summary>
        /// Decides if to print logs according to log level or not
        /// </summary>
        public bool PrintLogsToConsole;

        /// <summary>
        /// If true, settings from server decide the current log level
        /// else its from the inspector paramters
        /// </summary>
        public bool UseServerSettings;

        /// <summary>
        /// Decides if to sync logs to the server or not
        /// </summary>
        public bool SyncLogsToServer;
    }
}
