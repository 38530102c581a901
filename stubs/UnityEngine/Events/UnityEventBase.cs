// Stand-in for UnityEngine.Events.UnityEventBase: an event whose runtime listeners are called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> Listeners = new List<Delegate>();

        public void RemoveAllListeners() { Listeners.Clear(); }


    }
}
