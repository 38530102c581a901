/*
 * Commits one Breadster target each time the obstacle animates and keeps the commit id so the
 * commit can be cancelled later. Either the next Animate or OnBreadRelease cancels it;
 * OnBreadRelease then starts a bread tween for breadSprite. Sorting orders are raised by 15000
 * while the animation runs and lowered by the same amount on completion.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BreadsterObstacleController : ObstacleController
    {
        public SpriteRenderer breadSprite;

        /// <summary>
        /// IdGenerator.Undefined means no commit is outstanding, so ResetTemporaryCommit does
        /// nothing.
        /// </summary>
        int lastCommitGuid = IdGenerator.Undefined;

        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            ResetTemporaryCommit();

            lastCommitGuid = TargetManager.Instance.CommitTarget(TargetType.Breadster, 1);

            SortingLayerUtils.IncreaseAllSortingOrders(transform, 15000);
            base.Animate(nearEnd, startFall, () =>
            {
                SortingLayerUtils.IncreaseAllSortingOrders(transform, -15000);

                onComplete();
            });
        }

        public void OnBreadRelease()
        {
            ResetTemporaryCommit();

            TargetManager.Instance.CreateBreadTween(breadSprite);
        }

        void ResetTemporaryCommit()
        {
            if (lastCommitGuid != IdGenerator.Undefined)
            {
                TargetManager.Instance.CancelCommit(lastCommitGuid);
                lastCommitGuid = IdGenerator.Undefined;
            }
        }
    }
}
