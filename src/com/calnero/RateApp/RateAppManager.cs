using UnityEngine;
using Zenject;

namespace com.calnero.RateApp
{
    /// <summary>
    /// Asks the player whether they like the game and then to rate it in the store. The player's
    /// actions that the handler names as triggers add their points; once they reach the handler's
    /// ask point, and any cooldown has passed, the player is asked. A player who rated is not asked
    /// again; one who declines starts counting afresh and waits the cooldown the handler gives for
    /// the number of refusals so far.
    /// </summary>
    public class RateAppManager : MonoBehaviour
    {
        [Inject] private IRateAppHandler _handler;

        private const string RatedKey = "RateApp.Rated";
        private const string CooldownIndexKey = "RateApp.CooldownIndex";
        private const string NextAskTimeKey = "RateApp.NextAskTime";
        private const string PointsKey = "RateApp.Points";
        private const string CountKey = "RateApp.Count.";

        /// <summary>Counts one of the player's actions toward asking, and asks once the points are reached.</summary>
        public void TriggerAction(string actionName)
        {
            var trigger = _handler.GetTriggerParameters(PlayerPrefs.GetInt(CooldownIndexKey));
            var action = trigger.Actions.Find(a => a.Name == actionName);
            if (action == null)
                return;
            var count = PlayerPrefs.GetInt(CountKey + actionName) + 1;
            PlayerPrefs.SetInt(CountKey + actionName, count);
            if (count < action.MinimumCount)
                return;
            PlayerPrefs.SetInt(PointsKey, PlayerPrefs.GetInt(PointsKey) + action.Point);
            if (PlayerPrefs.GetInt(PointsKey) >= trigger.AskPoint)
                RequestTrigger(false);
        }

        /// <summary>Starts the flow when it is due, or at once when forced.</summary>
        public void RequestTrigger(bool force)
        {
            var isDue = PlayerPrefs.GetInt(RatedKey) == 0 && _handler.GetServerTimeInSec() >= PlayerPrefs.GetInt(NextAskTimeKey);
            if (!force && !isDue)
                return;

            PlayerPrefs.SetInt(PointsKey, 0);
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
