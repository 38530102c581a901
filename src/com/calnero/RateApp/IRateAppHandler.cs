using UnityEngine.Events;

namespace com.calnero.RateApp
{
    /// <summary>
    /// The game's side of the rating flow: its triggers, popups, store page, cooldowns and clock.
    /// </summary>
    public interface IRateAppHandler
    {
        RateAppTriggerData GetTriggerParameters(int cooldownIndex);

        RateAppCooldownData GetCooldownParameters(int cooldownIndex);

        void ShowLikeConfirmationPopup(UnityAction yesCallback, UnityAction noCallback);

        void ShowRateConfirmationPopup(UnityAction yesCallback, UnityAction noCallback);

        void RedirectToStorePage();

        int GetServerTimeInSec();
    }
}
