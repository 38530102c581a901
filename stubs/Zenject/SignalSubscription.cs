// Part of the Zenject stand-in (see SignalDeclaration): one subscriber of a signal.
using System;

namespace Zenject
{
    internal sealed class SignalSubscription
    {
        public SignalDeclaration Declaration;
        public Action<object> Handler;
        public bool Active = true;

        public void Remove()
        {
            Active = false;
            Declaration.Subscriptions.Remove(this);
        }
    }
}
