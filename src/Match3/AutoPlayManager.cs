/*
 * Drives the match-3 board without a player when the auto player runs with match-3. Init starts a
 * loop that checks the board every half second of scaled time and makes one move when the board is
 * idle. It tries the tutorial's mocked input first, then the hinted swap, then a power-up double
 * click. Clear stops the loop.
 */
using System.Collections;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Plays levels by itself while the auto player runs with match-3: whenever the board is idle
    /// it plays the tutorial's expected action, else the hinted swap, else a power-up.
    /// </summary>
    public class AutoPlayManager : MonoBehaviour
    {
        private const float MoveInterval = 0.5f;

        public static AutoPlayManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            // Both auto player flags must be set. Otherwise Init starts nothing.
            if (AutoPlayer.IsRunning && AutoPlayer.RunWithMatch3)
            {
                StartCoroutine(Play());
            }
        }

        public void Clear()
        {
            StopAllCoroutines();
        }

        private IEnumerator Play()
        {
            while (true)
            {
                yield return new WaitForSeconds(MoveInterval);
                // The loop waits while actions are locked or any animation is registered, so each
                // move starts from a settled board.
                if (StateManager.Instance.IsUserActionsLocked() || AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    continue;
                }

                if (Match3TutorialManager.Instance.HasTutorial())
                {
                    Match3TutorialManager.Instance.MockUserInput();
                    // A tutorial step takes the whole turn, so hints are not tried while a
                    // tutorial is active.
                    continue;
                }

                HintManager.HintPositions hint = HintManager.Instance.FindSwapHint();
                if (hint != null)
                {
                    // The swap passes the start square and the offset to the target square.
                    PlayerControlManager.Instance.OnSwap(hint.primaryPosition, hint.targetPosition - hint.primaryPosition);
                }
                else
                {
                    PlayerControlManager.Instance.OnDoubleClick(HintManager.Instance.FindPowerUpHint());
                }
            }
        }
    }
}
