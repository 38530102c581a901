using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Settings of the trail that flies from the moves counter to a square to make a power-up from
    /// a leftover move: its speed, the two vertical eases picked at random, how long it stays
    /// after landing and the pause before the next trail.
    /// </summary>
    public class CreatePowerUpTrailComponent : MonoBehaviour
    {
        public TrailRenderer trailRenderer;
        public float speed = 600f;
        public Ease yEase1 = Ease.InSine;
        public Ease yEase2 = Ease.OutSine;
        public float waitDuration = 0.5f;
        public float durationBetween = 0.1f;
    }
}
