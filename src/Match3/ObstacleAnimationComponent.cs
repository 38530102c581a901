using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Receives the events of a breadster clip on its object. Clips are not played here, so the
    /// obstacle's Animate sends the release event at its nearEnd point: the toaster on the object
    /// lets its bread go.
    /// </summary>
    public class ObstacleAnimationComponent : MonoBehaviour
    {
        public void OnRelease()
        {
            foreach (BreadsterObstacleController breadster in GetComponents<BreadsterObstacleController>())
            {
                breadster.OnBreadRelease();
            }
        }
    }
}
