using UnityEngine.Events;

namespace com.calnero.RateApp
{
    /// <summary>
    /// The game's side of the rating flow: its popups, its store page, its cooldowns and clock.
    /// </summary>
    public interface IRateAppHandler
    {
        RateAppCooldownData GetCooldownParameters(int cooldownIndex);

        void ShowLikeConfirmationPopup(UnityAction yesCallback, UnityAction noCallback);

        void ShowRateConfirmationPopup(UnityAction yesCallback, UnityAction noCallback);

        void RedirectToStorePage();

        int GetServerTimeInSec();
    }
}
