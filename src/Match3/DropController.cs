using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// View of a drop. The animator shows the drop type's state; hints move or pulse the drop and
    /// ResetAnimation puts it back in place.
    /// </summary>
    public class DropController : MonoBehaviour
    {
        public Animator animator;

        public DropModel model;

        public void SetModel(DropModel model)
        {
            this.model = model;
            animator.Play(model.type.ToString());
        }

        /// <summary>
        /// Nudges the drop back and forth toward the square it should be swapped into.
        /// </summary>
        public void AnimateHintPrimary(SquarePosition from, SquarePosition to)
        {
            ResetAnimation();
            Vector3 direction = new Vector3(to.col - from.col, to.row - from.row, 0f) * 0.2f;
            transform.DOMove(transform.position + direction, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        public void AnimateHintSecondary()
        {
            ResetAnimation();
            transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        public void AnimateHintTap()
        {
            ResetAnimation();
            animator.Play("Hint");
        }

        /// <summary>
        /// A tap on the drop hands its square to player control.
        /// </summary>
        void OnMouseDown()
        {
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }

        public void ResetAnimation()
        {
            transform.DOKill();
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            animator.Play(model.type.ToString());
        }
    }
}
