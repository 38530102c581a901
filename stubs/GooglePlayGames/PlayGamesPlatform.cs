// Stand-in for Google Play Games for Unity (GooglePlayGames): there is no Play Games service here, so the
// player is never signed in (a sign-in is refused) and reports to it fail.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public bool IsAuthenticated() { return false; }

        public void Authenticate(Action<bool> callback) { callback(IsAuthenticated()); }

        public string GetUserId() { return "0"; }

        /// <summary>Reports an achievement's progress (0 to 100); the callback says whether it was taken.</summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback) { callback(IsAuthenticated()); }
    }
}
