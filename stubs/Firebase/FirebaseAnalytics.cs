// Stand-in for Firebase Analytics: nothing leaves the process; it keeps whether collection was turned on.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static bool IsCollectionEnabled { get; private set; }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            IsCollectionEnabled = enabled;
        }
    }
}
