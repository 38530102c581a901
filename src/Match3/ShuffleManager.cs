/*
 * Runs a board shuffle as a timed coroutine. It locks user input, registers an animation and
 * collects the squares that may be shuffled, then fires the shuffle canvas's three events
 * StepDuration apart. The collect event scales those drops to zero. The spread event writes new
 * colours into the models and scales the views back up. The complete event hides the canvas,
 * records the shuffle, unlocks input, unregisters the animation and resets hints.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Reorders the colours on the board when no move is left, trying a few orders for one that
    /// does not already hold a match. Squares with shuffling disabled keep their drops.
    /// </summary>
    public class ShuffleManager : MonoBehaviour
    {
        /// <summary>
        /// Cap on passes; after ten the last order is kept even if it still holds a match.
        /// </summary>
        private const int MaxTries = 10;
        private const float StepDuration = 0.25f;

        public static ShuffleManager Instance;

        public ShuffleCanvasAnimationComponent shuffleCanvas;

        void Awake()
        {
            Instance = this;
        }

        public void Shuffle()
        {
            StartCoroutine(ShuffleRoutine());
        }

        public void Clear()
        {
            StopAllCoroutines();
            shuffleCanvas.gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the shuffle canvas; its clip's events come in turn: the drops gather, they spread
        /// out again in their new order, and the clip ends.
        /// </summary>
        private IEnumerator ShuffleRoutine()
        {
            string key = AnimationTracker.Instance.RegisterAnimation("Shuffle");
            StateManager.Instance.LockUserActions();
            List<SquareModel> squares = new List<SquareModel>();
            // Only swappable squares holding a matchable drop take part; every other square keeps
            // its drop in place.
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (!square.disableShuffle && square.IsSwapable() && square.HasDrop() && square.container.drop.isMatchable)
                {
                    squares.Add(square);
                }
            }

            shuffleCanvas.ClearEvents();
            shuffleCanvas.RegisterStartCollectEvent(() => squares.ForEach(s => ContainerManager.Instance.GetContainerController(s).dropController.transform.DOScale(0f, StepDuration)));
            shuffleCanvas.RegisterSpreadEvent(() => Reorder(squares));
            shuffleCanvas.RegisterAnimationCompleteEvent(() =>
            {
                shuffleCanvas.gameObject.SetActive(false);
                MetricsManager.Instance.RecordShuffle();
                StateManager.Instance.UnlockUserActions();
                AnimationTracker.Instance.UnregisterAnimation(key);
                HintManager.Instance.Reset();
            });
            shuffleCanvas.gameObject.SetActive(true);

            // Three steps of 0.25 s: collect 0.25 s after the call, spread at 0.5 s, completion at
            // 0.75 s, with input locked throughout.
            yield return new WaitForSeconds(StepDuration);
            shuffleCanvas.OnStartCollect();
            yield return new WaitForSeconds(StepDuration);
            shuffleCanvas.OnSpread();
            yield return new WaitForSeconds(StepDuration);
            shuffleCanvas.OnAnimationComplete();
        }

        private static void Reorder(List<SquareModel> squares)
        {
            // The set of colours is kept and only their order changes, so each colour's count
            // among the shuffled squares is the same as before.
            List<DropType> colours = squares.ConvertAll(s => s.container.drop.type);
            // The first pass always shuffles (i == 0); later passes run only while AnyMatch finds
            // a match in the order just written. For example, if passes 1 to 9 all leave a match,
            // pass 10 runs and its order stands.
            for (int i = 0; i < MaxTries && (i == 0 || AnyMatch(squares)); i++)
            {
                colours.Shuffle();
                for (int j = 0; j < squares.Count; j++)
                {
                    squares[j].container.drop = new DropModel(colours[j]);
                }
            }

            // Views are updated once, after the loop, from the final order only, then grown back
            // from zero scale.
            foreach (SquareModel square in squares)
            {
                DropController dropController = ContainerManager.Instance.GetContainerController(square).dropController;
                dropController.SetModel(square.container.drop);
                dropController.transform.DOScale(1f, StepDuration);
            }
        }

        private static bool AnyMatch(List<SquareModel> squares)
        {
            List<SquarePosition> matchPositions = new List<SquarePosition>();
            // FindMatch runs on the models already rewritten above; a non-null result at any
            // shuffled square means the current order still holds a match.
            return squares.Exists(s => MatchManager.Instance.FindMatch(s.pos, matchPositions) != null);
        }
    }
}
