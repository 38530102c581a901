using UnityEngine;
using Zenject;

namespace com.calnero.RateApp
{
    /// <summary>
    /// Asks the player whether they like the game and then to rate it in the store. A player who
    /// rated is not asked again; one who declines is asked again only after the cooldown the
    /// handler gives for the number of refusals so far.
    /// </summary>
    public class RateAppManager : MonoBehaviour
    {
        [Inject] private IRateAppHandler _handler;

        private const string RatedKey = "RateApp.Rated";
        private const string CooldownIndexKey = "RateApp.CooldownIndex";
        private const string NextAskTimeKey = "RateApp.NextAskTime";

        /// <summary>Starts the flow when it is due, or at once when forced.</summary>
        public void RequestTrigger(bool force)
        {
            var isDue = PlayerPrefs.GetInt(RatedKey) == 0 && _handler.GetServerTimeInSec() >= PlayerPrefs.GetInt(NextAskTimeKey);
            if (!force && !isDue)
                return;

            _handler.ShowLikeConfirmationPopup(
                () => _handler.ShowRateConfirmationPopup(OnRate, OnDecline),
                OnDecline);
        }

        private void OnRate()
        {
            PlayerPrefs.SetInt(RatedKey, 1);
            _handler.RedirectToStorePage();
        }

        private void OnDecline()
        {
            var cooldownIndex = PlayerPrefs.GetInt(CooldownIndexKey) + 1;
            PlayerPrefs.SetInt(CooldownIndexKey, cooldownIndex);
            PlayerPrefs.SetInt(NextAskTimeKey, _handler.GetServerTimeInSec() + _handler.GetCooldownParameters(cooldownIndex).CooldownSeconds);
        }
    }
}
