using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// View of a square's container: holds the drop view and one view per obstacle model under
    /// contentRoot.
    /// </summary>
    public class ContainerController : MonoBehaviour
    {
        public Transform contentRoot;
        public ContainerView containerView;
        public DropController dropController;
        public Dictionary<ObstacleModel, ObstacleController> obstacleControllers = new Dictionary<ObstacleModel, ObstacleController>();

        public ContainerModel model;

        public void Init(ContainerModel model)
        {
            this.model = model;
            dropController = null;
            obstacleControllers.Clear();
            containerView.controller = this;
            containerView.UpdateView();
        }

        /// <summary>
        /// Wobbles the container to hint at the ice cube on it.
        /// </summary>
        public void AnimateIceCubeHint()
        {
            contentRoot.DOKill();
            contentRoot.localScale = Vector3.one;
            contentRoot.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Wobbles the container under a tapped layer of honey.
        /// </summary>
        public void AnimateHoneyClick()
        {
            ResetAnimation();
            contentRoot.DOScale(0.9f, 0.1f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Pushes the content away from a blast at center and back.
        /// </summary>
        public void AnimateShakeAway(SquarePosition center, SquarePosition self, ContainerShakeAwayParameters parameters, Vector3 offset)
        {
            ResetAnimation();
            Vector3 direction = new Vector3(self.col - center.col, self.row - center.row, 0f).normalized;
            contentRoot.DOMove(contentRoot.position + offset + direction * parameters.strength, parameters.duration).SetLoops(2, LoopType.Yoyo);
        }

        public void ResetAnimation()
        {
            contentRoot.DOKill();
            contentRoot.localScale = Vector3.one;
            contentRoot.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Returns the drop and obstacle views and the container itself to the pool.
        /// </summary>
        public void Despawn()
        {
            ResetAnimation();
            if (dropController != null)
            {
                TrashMan.despawn(dropController.gameObject);
            }
            foreach (ObstacleController obstacleController in obstacleControllers.Values)
            {
                TrashMan.despawn(obstacleController.gameObject);
            }
            dropController = null;
            obstacleControllers.Clear();
            TrashMan.despawn(gameObject);
        }
    }
}
