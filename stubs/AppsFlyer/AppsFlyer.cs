// Stand-in for the AppsFlyer SDK (install attribution and analytics events): nothing leaves the process; the
// events sent after the SDK started are kept in memory, in order.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        private static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static string DevKey { get; private set; }
        public static string AppId { get; private set; }
        public static bool IsStarted { get; private set; }

        public static void initSDK(string devKey, string appId)
        {
            DevKey = devKey;
            AppId = appId;
        }

        public static void startSDK()
        {
            IsStarted = true;
        }

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            if (IsStarted)
                Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        }
    }
}
