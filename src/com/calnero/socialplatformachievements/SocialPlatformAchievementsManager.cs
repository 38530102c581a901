using GooglePlayGames;
using UnityEngine;

namespace com.calnero.socialplatformachievements
{
    /// <summary>
    /// Reports achievement progress (0 to 100) to the social platform. The best progress of each
    /// achievement is kept on the device until the platform has taken it, so progress made while
    /// signed out is sent again at the next report.
    /// </summary>
    public class SocialPlatformAchievementsManager : MonoBehaviour
    {
        private const string ProgressKey = "Achievement.Progress.";
        private const string ReportedKey = "Achievement.Reported.";

        public void ReportProgress(SocialPlatformAchievementConstants achievement, double progress)
        {
            var key = ProgressKey + achievement;
            if (progress > PlayerPrefs.GetFloat(key))
                PlayerPrefs.SetFloat(key, (float)progress);

            var best = PlayerPrefs.GetFloat(key);
            if (best <= PlayerPrefs.GetFloat(ReportedKey + achievement))
                return;
            PlayGamesPlatform.Instance.ReportProgress(achievement.ToString(), best, success =>
            {
                if (success)
                    PlayerPrefs.SetFloat(ReportedKey + achievement, best);
            });
        }
    }
}
