using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Holds the level's board: the square models, the active board area, per-square locks and
    /// the square views. Enumerating it yields the squares of the active board area.
    /// </summary>
    public class BoardManager : MonoBehaviour, IEnumerable<SquareModel>
    {
        /// <summary>
        /// Width and height of one square in world units.
        /// </summary>
        private const float SquareSize = 1f;

        public static BoardManager Instance;

        public Transform Match3Roots;
        public Transform squaresRoot;
        public Transform animationsRoot;
        public GameObject squarePrefab;
        public BoardAreaMaskController boardAreaMaskController;

        [NonSerialized] public int activeBoardAreaIndex;
        /// <summary>
        /// Whether a tap on a square is caught as the target of a debug tool (the hammer colliders
        /// on) or reaches the piece for swapping (off).
        /// </summary>
        [NonSerialized] public bool hammerColliders;

        private LevelModel levelModel;
        private readonly Dictionary<SquarePosition, HashSet<string>> locks = new Dictionary<SquarePosition, HashSet<string>>();
        private readonly Dictionary<SquarePosition, GameObject> squareViews = new Dictionary<SquarePosition, GameObject>();

        void Awake()
        {
            Instance = this;
        }

        public void UpdateLevelModel(LevelModel levelModel)
        {
            this.levelModel = levelModel;
        }

        /// <summary>
        /// Places a square view on every playable square.
        /// </summary>
        public void InitBoard(LevelModel levelModel)
        {
            this.levelModel = levelModel;
            foreach (SquareModel squareModel in levelModel.squares.Values)
            {
                if (squareModel.type != SquareType.None)
                {
                    GameObject squareView = TrashMan.spawn(squarePrefab, SquarePositionToRealGlobalPosition(squareModel.pos), Quaternion.identity);
                    squareView.transform.SetParent(squaresRoot);
                    squareViews.Add(squareModel.pos, squareView);
                }
            }
        }

        public Dictionary<int, SquareModel> GetAllSquares()
        {
            return levelModel.squares;
        }

        /// <summary>
        /// World position of a square's centre; the board is centred on Match3Roots.
        /// </summary>
        public Vector2 SquarePositionToRealGlobalPosition(SquarePosition position)
        {
            Vector2 offset = new Vector2((position.col - (levelModel.width - 1) / 2f) * SquareSize,
                (position.row - (levelModel.height - 1) / 2f) * SquareSize);
            return (Vector2) Match3Roots.position + offset;
        }

        /// <summary>
        /// The square under a world position.
        /// </summary>
        public SquarePosition RealPositionToSquarePosition(Vector3 position)
        {
            Vector2 offset = (Vector2) (position - Match3Roots.position) / SquareSize;
            return SquarePosition.New(Mathf.RoundToInt(offset.x + (levelModel.width - 1) / 2f),
                Mathf.RoundToInt(offset.y + (levelModel.height - 1) / 2f));
        }

        /// <summary>
        /// Bumps the square's view, as a blast on it does.
        /// </summary>
        public void AnimateSquareView(SquarePosition position)
        {
            GameObject squareView;
            if (squareViews.TryGetValue(position, out squareView))
            {
                squareView.transform.DOKill(true);
                squareView.transform.DOScale(1.1f, 0.1f).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// True for a playable square inside the active board area.
        /// </summary>
        public bool ValidatePosition(SquarePosition position)
        {
            return position.squareModel != null && position.squareModel.type != SquareType.None &&
                   levelModel.boardAreas[activeBoardAreaIndex].Contains(position);
        }

        /// <summary>
        /// The most specific board area holding the position: the extra areas are checked before
        /// the main area, which covers the whole board.
        /// </summary>
        public int GetBoardAreaIndexOf(SquarePosition position)
        {
            for (int i = levelModel.boardAreas.Count - 1; i > 0; i--)
            {
                if (levelModel.boardAreas[i].Contains(position))
                {
                    return levelModel.boardAreas[i].index;
                }
            }

            return 0;
        }

        public bool IsMultipleBoard()
        {
            return levelModel.boardAreas.Count > 1;
        }

        /// <summary>
        /// Slides the board so the active area is centred, then calls onComplete.
        /// </summary>
        public void StartMultipleBoardAnimation(Action onComplete)
        {
            BoardAreaModel area = levelModel.boardAreas[activeBoardAreaIndex];
            Vector2 areaCentre = (SquarePositionToRealGlobalPosition(area.startPosition) +
                                  SquarePositionToRealGlobalPosition(area.endPosition)) / 2f;
            Vector3 target = Match3Roots.position - (Vector3) (areaCentre - (Vector2) Match3Roots.position);
            Match3Roots.DOMove(target, 0.5f).OnComplete(() => onComplete());
        }

        /// <summary>
        /// Makes the next board area, if there is one, active and slides the board to it.
        /// </summary>
        public void NextBoardArea()
        {
            if (activeBoardAreaIndex < levelModel.boardAreas.Count - 1)
            {
                activeBoardAreaIndex++;
                StartMultipleBoardAnimation(() => { });
            }
        }

        /// <summary>
        /// Locks are counted per key, so a square stays locked until every key that locked it
        /// has unlocked it.
        /// </summary>
        public void LockSquare(SquarePosition position, string key)
        {
            if (!locks.ContainsKey(position))
            {
                locks.Add(position, new HashSet<string>());
            }
            locks[position].Add(key);
        }

        public void LockSquares(List<SquarePosition> positions, string key)
        {
            positions.ForEach(p => LockSquare(p, key));
        }

        public void UnlockSquares(List<SquarePosition> positions, string key)
        {
            positions.ForEach(p => UnlockSquare(p, key));
        }

        public void UnlockSquare(SquarePosition position, string key)
        {
            if (locks.ContainsKey(position))
            {
                locks[position].Remove(key);
            }
        }

        public bool IsLocked(SquarePosition position)
        {
            return locks.ContainsKey(position) && locks[position].Count > 0;
        }

        /// <summary>
        /// Turns the squares' colliders (their sprites) on or off: while they are on, a tap on any
        /// square of the board reaches OnMouseDown.
        /// </summary>
        public void ToggleHammerColliders(bool enabled)
        {
            hammerColliders = enabled;
            foreach (GameObject squareView in squareViews.Values)
            {
                squareView.GetComponent<SpriteRenderer>().enabled = enabled;
            }
        }

        /// <summary>
        /// A tap on a square whose collider is on hands that square to player control.
        /// </summary>
        void OnMouseDown()
        {
            PlayerControlManager.Instance.OnClick(RealPositionToSquarePosition(Camera.main.ScreenToWorldPoint(Input.mousePosition)));
        }

        public void Clear()
        {
            foreach (GameObject squareView in squareViews.Values)
            {
                TrashMan.despawn(squareView);
            }
            squareViews.Clear();
            locks.Clear();
            levelModel = null;
        }

        public IEnumerator<SquareModel> GetEnumerator()
        {
            BoardAreaModel area = levelModel.boardAreas[activeBoardAreaIndex];
            for (int col = area.startPosition.col; col <= area.endPosition.col; col++)
            {
                for (int row = area.startPosition.row; row <= area.endPosition.row; row++)
                {
                    SquareModel squareModel;
                    if (levelModel.squares.TryGetValue(SquarePosition.New(col, row).hash, out squareModel))
                    {
                        yield return squareModel;
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
