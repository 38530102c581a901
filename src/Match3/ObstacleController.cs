using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// View of one obstacle model. The animator shows the stage (its state is named after the
    /// obstacle type); lower rows draw over higher ones. A hit plays the stage's clip, whose
    /// events are sent at fixed points: nearEnd, then startFall (squares around may fill), then
    /// the end.
    /// </summary>
    public class ObstacleController : MonoBehaviour
    {
        private const int SortingOrderBase = 100;
        private const float NearEndTime = 0.25f;
        private const float StartFallTime = 0.35f;
        private const float CompleteTime = 0.5f;

        public Animator animator;
        public SpriteRenderer spriteRenderer;
        public ObstacleView obstacleView;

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

        public virtual void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            Animate(nearEnd, startFall, onComplete, string.Empty);
        }

        /// <summary>
        /// Plays the hit clip of the current stage (animationPart picks a variant of it), tracked
        /// until it ends. At nearEnd the clip's release event reaches the animation components on
        /// this object.
        /// </summary>
        protected void Animate(Action nearEnd, Action startFall, Action onComplete, string animationPart)
        {
            PrepareAnimation();
            animator.Play(obstacleModel.type + animationPart, -1, 0f);
            animator.Update(0f);

            string key = AnimationTracker.Instance.RegisterAnimation(obstacleModel.position + " Obstacle " + obstacleModel.type);
            DOVirtual.DelayedCall(NearEndTime, () =>
            {
                foreach (ObstacleAnimationComponent animationComponent in GetComponents<ObstacleAnimationComponent>())
                {
                    animationComponent.OnRelease();
                }
                nearEnd();
            });
            DOVirtual.DelayedCall(StartFallTime, () => startFall());
            DOVirtual.DelayedCall(CompleteTime, () =>
            {
                AnimationTracker.Instance.UnregisterAnimation(key);
                onComplete();
            });
        }

        /// <summary>
        /// Plays the hit and shows the lower stage set by SetModel.
        /// </summary>
        public void AnimateDecrease(SquarePosition position)
        {
            Animate(UpdateView, () => { }, () => { });
        }

        /// <summary>
        /// Takes the obstacle off its square (an empty square gives up its container, so drops
        /// can fall in), plays its last clip, which returns the view to the pool, and counts it
        /// toward its goal.
        /// </summary>
        public void AnimateDestroy(SquarePosition position)
        {
            ContainerController containerController = ContainerManager.Instance.GetContainerController(position);
            position.squareModel.container.obstacles.Remove(obstacleModel);
            containerController.obstacleControllers.Remove(obstacleModel);
            containerController.containerView.UpdateView();
            if (position.squareModel.container.obstacles.Count == 0 && !position.squareModel.HasDrop())
            {
                ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(position.squareModel));
            }
            // The clip starts first: it may play a collect variant while the goal still takes more.
            Animate(() => { }, () => { }, () => TrashMan.despawn(gameObject));
            TargetType targetType = ObstacleManager.Instance.GetTargetTypeForObstacle(obstacleModel.type.GetBaseType());
            if (TargetManager.Instance.CanAdd(targetType))
            {
                TargetManager.Instance.CommitTarget(targetType, 1);
            }
        }

        /// <summary>
        /// Feedback for a tap on the obstacle.
        /// </summary>
        public void AnimateClick()
        {
            PrepareAnimation();
            animator.Play(obstacleModel.type + "Click", -1, 0f);
            animator.Update(0f);
        }

        public void AnimateHint()
        {
            PrepareAnimation();
            transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Stops a running hint or shake so the next clip starts from rest.
        /// </summary>
        public void PrepareAnimation()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
        }

        public void ResetAnimation()
        {
            PrepareAnimation();
            UpdateView();
        }
    }
}
