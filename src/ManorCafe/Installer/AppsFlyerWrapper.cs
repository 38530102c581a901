using System;
using System.Collections.Generic;
using System.Linq;
using AppsFlyerSDK;
using Zenject;

namespace ManorCafe.Installer
{
    /// <summary>Sends every logged action to AppsFlyer as an event named after the action id, with the log's extras as values.</summary>
    public class AppsFlyerWrapper : IInitializable, IDisposable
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
            if (kind == LogManager.Kind.Action)
                AppsFlyer.sendEvent("action_" + extras["ActionId"], extras.ToDictionary(e => e.Key, e => Convert.ToString(e.Value)));
        }
    }
}
