using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Sprite mask that hides the board outside the active area on multiple-board levels.
    /// </summary>
    public class BoardAreaMaskController : MonoBehaviour
    {
        public SpriteMask mask;

        public void DisableMask()
        {
            mask.enabled = false;
        }
    }
}
