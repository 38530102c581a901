using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Draws an outline around areas covered by one kind of obstacle: a border piece on every side
    /// of a covered square whose neighbour there is not covered.
    /// </summary>
    public abstract class ObstacleBordersController : MonoBehaviour
    {
        public GameObject borderPrefab;

        private readonly Dictionary<SquarePosition, List<GameObject>> borders = new Dictionary<SquarePosition, List<GameObject>>();

        /// <summary>
        /// Whether the square's obstacles include the kind this controller outlines.
        /// </summary>
        protected abstract bool IsCovered(SquarePosition position);

        /// <summary>
        /// Redraws the borders of the square and of its four neighbours.
        /// </summary>
        public void UpdateBordersAt(SquarePosition position)
        {
            Redraw(position);
            foreach (SquarePosition direction in SquarePosition.FourNeighbours)
            {
                Redraw(position + direction);
            }
        }

        public void Clear()
        {
            foreach (List<GameObject> pieces in borders.Values)
            {
                pieces.ForEach(TrashMan.despawn);
            }
            borders.Clear();
        }

        private void Redraw(SquarePosition position)
        {
            List<GameObject> pieces;
            if (borders.TryGetValue(position, out pieces))
            {
                pieces.ForEach(TrashMan.despawn);
                borders.Remove(position);
            }

            if (position.squareModel == null || !IsCovered(position))
            {
                return;
            }

            pieces = new List<GameObject>();
            Vector3 centre = BoardManager.Instance.SquarePositionToRealGlobalPosition(position);
            foreach (SquarePosition direction in SquarePosition.FourNeighbours)
            {
                SquarePosition neighbour = position + direction;
                if (neighbour.squareModel == null || !IsCovered(neighbour))
                {
                    Vector3 side = new Vector3(direction.col, direction.row, 0f) * 0.5f;
                    float angle = Mathf.Atan2(direction.row, direction.col) * Mathf.Rad2Deg;
                    GameObject piece = TrashMan.spawn(borderPrefab, centre + side, Quaternion.Euler(0f, 0f, angle));
                    piece.transform.SetParent(transform);
                    pieces.Add(piece);
                }
            }
            borders.Add(position, pieces);
        }

        protected static bool HasObstacle(SquarePosition position, System.Predicate<ObstacleType> kind)
        {
            SquareModel square = position.squareModel;
            return square.HasObstacle() && square.container.obstacles.Exists(o => kind(o.type));
        }
    }
}
