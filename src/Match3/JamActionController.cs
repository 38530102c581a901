using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Jam splash that spreads from one square to its neighbour; it is turned to face the spread.
    /// </summary>
    public class JamActionController : MonoBehaviour
    {
        public void Init(SquarePosition from, SquarePosition to)
        {
            float angle = Mathf.Atan2(to.row - from.row, to.col - from.col) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }
}
