using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Reorders the colours on the board when no move is left, trying a few orders for one that
    /// does not already hold a match. Squares with shuffling disabled keep their drops.
    /// </summary>
    public class ShuffleManager : MonoBehaviour
    {
        private const int MaxTries = 10;
        private const float ShuffleDuration = 0.5f;

        public static ShuffleManager Instance;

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
        }

        private IEnumerator ShuffleRoutine()
        {
            string key = AnimationTracker.Instance.RegisterAnimation("Shuffle");
            StateManager.Instance.LockUserActions();
            yield return new WaitForSeconds(ShuffleDuration);

            List<SquareModel> squares = new List<SquareModel>();
            List<DropType> colours = new List<DropType>();
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (!square.disableShuffle && square.IsSwapable() && square.HasDrop() && square.container.drop.isMatchable)
                {
                    squares.Add(square);
                    colours.Add(square.container.drop.type);
                }
            }

            for (int i = 0; i < MaxTries && (i == 0 || AnyMatch(squares)); i++)
            {
                colours.Shuffle();
                for (int j = 0; j < squares.Count; j++)
                {
                    squares[j].container.drop = new DropModel(colours[j]);
                }
            }

            foreach (SquareModel square in squares)
            {
                ContainerManager.Instance.GetContainerController(square).dropController.SetModel(square.container.drop);
            }

            MetricsManager.Instance.RecordShuffle();
            StateManager.Instance.UnlockUserActions();
            AnimationTracker.Instance.UnregisterAnimation(key);
            HintManager.Instance.Reset();
        }

        private static bool AnyMatch(List<SquareModel> squares)
        {
            List<SquarePosition> matchPositions = new List<SquarePosition>();
            return squares.Exists(s => MatchManager.Instance.FindMatch(s.pos, matchPositions) != null);
        }
    }
}
