/*
 * Adds only a tweenTime setting, 0.5 by default, to ObstacleAnimationComponent.
 */
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BreadTweenUIAnimationComponent : ObstacleAnimationComponent
    {
        public float tweenTime = 0.5f;
    }
}
