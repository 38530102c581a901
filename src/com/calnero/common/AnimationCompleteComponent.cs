using UnityEngine;

namespace com.calnero.common
{
    /// <summary>
    /// Receives the completion event of an animation clip and hands it to the registered callback.
    /// </summary>
    public class AnimationCompleteComponent : MonoBehaviour
    {
        private System.Action animationCompleteEvent;

        public virtual void ClearEvents()
        {
            animationCompleteEvent = null;
        }

        public void RegisterAnimationCompleteEvent(System.Action animationCompleteEvent)
        {
            this.animationCompleteEvent = animationCompleteEvent;
        }

        public void OnAnimationComplete()
        {
            animationCompleteEvent();
        }
    }
}
