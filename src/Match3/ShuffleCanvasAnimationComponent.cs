/*
 * Relays two moments of the shuffle animation, start-collect and spread, to callbacks that other
 * code registers, on top of the base completion handling.
 */
using com.calnero.common;

namespace Match3
{
    public class ShuffleCanvasAnimationComponent : AnimationCompleteComponent
    {
        private System.Action startCollectEvent;
        private System.Action spreadEvent;

        public override void ClearEvents()
        {
            // Also drops both callbacks, so a reused instance cannot call old handlers.
            base.ClearEvents();
            startCollectEvent = null;
            spreadEvent = null;
        }

        #region StartCollect

        public void RegisterStartCollectEvent(System.Action startCollectEvent)
        {
            // Each event holds one handler, and a new registration replaces the last.
            this.startCollectEvent = startCollectEvent;
        }

        public void OnStartCollect()
        {
            // Invoking before any registration, or after ClearEvents, throws a
            // NullReferenceException; the same holds for OnSpread.
            startCollectEvent();
        }

        #endregion

        #region Spread

        public void RegisterSpreadEvent(System.Action spreadEvent)
        {
            this.spreadEvent = spreadEvent;
        }

        public void OnSpread()
        {
            spreadEvent();
        }

        #endregion
    }
}
