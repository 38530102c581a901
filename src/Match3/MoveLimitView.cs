using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Remaining-moves counter of the match-3 HUD.
    /// </summary>
    public class MoveLimitView : MonoBehaviour
    {
        public TextMeshProUGUI moveText;

        public void UpdateMoveLimitView()
        {
            moveText.text = LimitManager.Instance.GetRemainingMoves().ToString();
        }

        /// <summary>
        /// Pops the counter to draw the eye when moves change outside normal play.
        /// </summary>
        public void Shake()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(1.2f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }
    }
}
