// Stand-in for Zenject's SignalDeclaration: a signal type declared in one container, with the subscriptions made to
// it through any bus that sees it. Firing calls them in subscription order; ones removed meanwhile are skipped.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal sealed class SignalDeclaration
    {
        public readonly Type SignalType;
        public bool RequireSubscriber;
        public readonly List<SignalSubscription> Subscriptions = new List<SignalSubscription>();

        public SignalDeclaration(Type signalType) { SignalType = signalType; }

        public void Fire(object signal)
        {
            if (RequireSubscriber && Subscriptions.Count == 0)
                throw new ZenjectException("Fired signal '" + DiContainer.Name(SignalType) + "' but it has no subscriber, and it was declared with RequireSubscriber.");
            foreach (var s in Subscriptions.ToArray())
                if (s.Active) s.Handler(signal);
        }
    }

}
