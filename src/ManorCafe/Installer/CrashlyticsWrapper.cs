using System;
using System.Collections.Generic;
using Fabric.Crashlytics;
using Zenject;

namespace ManorCafe.Installer
{
    /// <summary>
    /// Hands logged errors and warnings to Crashlytics as breadcrumbs, and fatal logs as recorded
    /// exceptions, so a crash report shows what went wrong before it.
    /// </summary>
    public class CrashlyticsWrapper : IInitializable, IDisposable
    {
        public void Initialize()
        {
            LogManager.LogWritten += OnLogWritten;
        }

        public void Dispose()
        {
            LogManager.LogWritten -= OnLogWritten;
        }

        private void OnLogWritten(LogManager.Kind kind, string text, FluxCore.LogPriority priority, Dictionary<string, object> extras)
        {
            if (kind == LogManager.Kind.Fatal)
                Crashlytics.RecordCustomException("Fatal", text, extras.TryGetValue("StackTrace", out var stack) ? stack as string : null);
            else if (kind == LogManager.Kind.Error || kind == LogManager.Kind.Warning)
                Crashlytics.Log("[" + kind + "] " + text);
        }
    }
}
