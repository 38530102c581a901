using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Asks before leaving a level in which a move was made, while game time is paused. Quitting
    /// counts the level as quit and goes back to the café; staying unlocks the board again.
    /// </summary>
    public class LevelQuitPopup : BasePopup
    {
        [Inject] private Match3ResultTracker _match3ResultTracker;
        [Inject] private LevelManager _levelManager;
        [Inject] private LoadingManager _loadingManager;

        public Button quitButton;
        public Button continueButton;

        public void Init()
        {
            quitButton.onClick.RemoveAllListeners();
            quitButton.onClick.AddListener(Quit);
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(Continue);
        }

        public override void OnEscapePressed()
        {
            Continue();
        }

        private void Quit()
        {
            Time.timeScale = 1;
            _match3ResultTracker.OnMatch3End(Match3ResultType.Quit, LimitManager.Instance.GetRemainingMoves(), _levelManager.currentLevelData.moveLimit);
            MetricsManager.Instance.SendLevelQuitLogs();
            PopupManager.Hide(this);
            _loadingManager.LoadMainScene();
        }

        private void Continue()
        {
            Time.timeScale = 1;
            StateManager.Instance.UnlockUserActions();
            PopupManager.Hide(this);
        }
    }
}
