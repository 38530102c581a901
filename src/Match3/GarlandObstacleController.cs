/*
 * Makes garland destruction spread. When a Garland1 breaks, or a garland flagged with
 * immediateDestroySignal breaks, each of its four neighbours whose prior obstacle is a garland is
 * flagged, set to durability 1 with no trigger delay, and triggered. Flagged garlands use the
 * "Pop" variants of their animations, and each of them spreads the pop again. Garland borders are
 * refreshed at the obstacle's position near the end of each animation.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class GarlandObstacleController : ObstacleController
    {
        public GameObject garlandParticlePrefab;

        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            ObstacleType initialType = obstacleModel.type;
            // Suffix added to animation state names: empty normally, "Pop" for a garland set off
            // by a neighbour, giving for example "Garland1Pop".
            string animationPart = string.Empty;
            if (((GarlandObstacleModel)obstacleModel).immediateDestroySignal)
            {
                animationPart = "Pop";
            }

            base.Animate(() =>
            {
                ObstacleManager.Instance.garlandBorderController.UpdateBordersAt((((GarlandObstacleModel)obstacleModel)).position);
                nearEnd();

                // Checks the type captured before the animation; the flag is read from the model
                // when the callback runs.
                if (initialType == ObstacleType.Garland1 || ((GarlandObstacleModel)obstacleModel).immediateDestroySignal)
                {
                    TriggerGarlandAround();
                }
            }, startFall, onComplete, animationPart);

            GameObject garlandParticle = TrashMan.spawn(garlandParticlePrefab, transform.position, Quaternion.identity);
            garlandParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator garlandParticleAnimator = garlandParticle.GetComponent<Animator>();
            garlandParticleAnimator.Play(obstacleModel.type.ToString() + animationPart, -1, 0);
            garlandParticleAnimator.Update(0);

            ((GarlandObstacleView)obstacleView).PlayDestroyAudio();
        }

        public void TriggerGarlandAround()
        {
            // Visits the four orthogonal neighbours of this garland's position.
            foreach (var diffPos in SquarePosition.FourNeighbours)
            {
                TriggerNeighbourGarland(((GarlandObstacleModel)obstacleModel).position + diffPos);
            }
        }

        public void TriggerNeighbourGarland(SquarePosition position)
        {
            // Only the square's prior obstacle is considered, so a garland beneath another
            // obstacle is not set off.
            if (position.squareModel.HasObstacle())
            {
                ObstacleModel garland = ObstacleManager.Instance.GetPriorObstacle(position.squareModel);
                if (garland != null && ObstacleManager.Instance.IsGarland(garland.type))
                {
                    ((GarlandObstacleModel)garland).immediateDestroySignal = true;
                    ((GarlandObstacleModel)garland).durability = 1;
                    ((GarlandObstacleModel)garland).triggerDelay = 0;
                    // Triggers as a power-up source; the values set just above make that garland
                    // break at once and spread again.
                    TriggerRouter.Trigger(position, TriggerSource.PowerUp);
                }
            }
        }

        public void PopGarland()
        {
        }

        void OnMouseDown()
        {
            AnimateClick();
            ((GarlandObstacleView)obstacleView).PlayClickAudio();
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }
    }
}
