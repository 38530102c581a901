using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// View of one obstacle model. The animator shows the stage (its state is named after the
    /// obstacle type); lower rows draw over higher ones.
    /// </summary>
    public class ObstacleController : MonoBehaviour
    {
        private const int SortingOrderBase = 100;

        public Animator animator;
        public SpriteRenderer spriteRenderer;

        public ObstacleModel obstacleModel;

        public void SetModel(ObstacleModel obstacleModel)
        {
            this.obstacleModel = obstacleModel;
        }

        public void UpdateView()
        {
            animator.Play(obstacleModel.type.ToString());
        }

        public void SetOrderLayer(SquarePosition position)
        {
            spriteRenderer.sortingOrder = SortingOrderBase - position.row;
        }

        /// <summary>
        /// Plays the hit and shows the lower stage set by SetModel.
        /// </summary>
        public void AnimateDecrease(SquarePosition position)
        {
            animator.Play("Hit");
            UpdateView();
        }

        /// <summary>
        /// Takes the obstacle off its square, counting it toward its goal, then plays the destroy
        /// animation, tracked until it ends, and returns the view to the pool.
        /// </summary>
        public void AnimateDestroy(SquarePosition position)
        {
            ContainerController containerController = ContainerManager.Instance.GetContainerController(position);
            position.squareModel.container.obstacles.Remove(obstacleModel);
            containerController.obstacleControllers.Remove(obstacleModel);
            containerController.containerView.UpdateView();
            TargetType targetType = ObstacleManager.Instance.GetTargetTypeForObstacle(obstacleModel.type.GetBaseType());
            if (TargetManager.Instance.CanAdd(targetType))
            {
                TargetManager.Instance.CommitTarget(targetType, 1);
            }

            string key = AnimationTracker.Instance.RegisterAnimation(position + " ObstacleDestroy");
            animator.Play("Destroy");
            DOVirtual.DelayedCall(0.3f, () =>
            {
                AnimationTracker.Instance.UnregisterAnimation(key);
                TrashMan.despawn(gameObject);
            });
        }

        public void AnimateHint()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        public void ResetAnimation()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            UpdateView();
        }
    }
}
