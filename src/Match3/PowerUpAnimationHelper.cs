using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Timelines of the plane animations. A plane first blasts its square (pushing the containers
    /// around away), then flies to its target and lands there.
    /// </summary>
    public class PowerUpAnimationHelper : MonoBehaviour
    {
        private const float AreaGravityTime = 0.1f;
        private const float SelfGravityTime = 0.2f;
        private const float FlightTime = 0.6f;
        private const float TargetDestroyTime = 0.5f;

        public GameObject planePrefab;
        public GameObject planeTargetDestroyPrefab;

        private readonly ContainerShakeAwayParameters shakeAwayParameters = new ContainerShakeAwayParameters();

        /// <summary>
        /// With explode the plane's square blasts first (shakeAway, the square's bump and
        /// onExplode), then the squares around and the plane's own square may fill; the plane lands
        /// on target after its flight. The plane shows the bomb or firework it carries.
        /// </summary>
        public void AnimatePlane(SquarePosition position, SquarePosition target, bool explode, bool withBomb, bool withFirework,
            Action<ContainerShakeAwayParameters> shakeAway, Action animateSquare, Action onExplode, Action onAreaGravity,
            Action onSelfGravity, Action onLand, bool fromCombo = false)
        {
            if (explode)
            {
                shakeAway(shakeAwayParameters);
                animateSquare();
                onExplode();
            }
            DOVirtual.DelayedCall(AreaGravityTime, () => onAreaGravity());
            DOVirtual.DelayedCall(SelfGravityTime, () => onSelfGravity());

            GameObject plane = TrashMan.spawn(planePrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            plane.transform.SetParent(BoardManager.Instance.animationsRoot);
            plane.GetComponent<Animator>().Play(withBomb ? "PlaneBomb" : withFirework ? "PlaneFirework" : fromCombo ? "PlaneCombo" : "Plane");
            plane.transform.DOMove(BoardManager.Instance.SquarePositionToRealGlobalPosition(target), FlightTime).OnComplete(() =>
            {
                TrashMan.despawn(plane);
                onLand();
            });
        }

        /// <summary>
        /// Two planes together: the square blasts, the squares around are freed and may fill,
        /// then launchPlanes sends the planes out with the delay between them (the booster's
        /// delay when the double planes booster is on).
        /// </summary>
        public void AnimatePlanePlane(SquarePosition position, Action<ContainerShakeAwayParameters> shakeAway, Action animateSquare,
            Action onExplode, Action onAreaGravity, Action<float, float> launchPlanes, Action onSelfGravity)
        {
            shakeAway(shakeAwayParameters);
            animateSquare();
            onExplode();
            DOVirtual.DelayedCall(AreaGravityTime, () => onAreaGravity());
            launchPlanes(0.15f, 0.1f);
            DOVirtual.DelayedCall(SelfGravityTime, () => onSelfGravity());
        }

        public void AnimatePlaneTargetDestroy(SquarePosition target)
        {
            GameObject effect = TrashMan.spawn(planeTargetDestroyPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(target), Quaternion.identity);
            effect.transform.SetParent(BoardManager.Instance.animationsRoot);
            DOVirtual.DelayedCall(TargetDestroyTime, () => TrashMan.despawn(effect));
        }
    }
}
