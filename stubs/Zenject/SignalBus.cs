// Stand-in for Zenject's SignalBus: fires declared signals to their subscribers. A bus sees the signals declared in
// its container and, through its parent bus, those of the parent containers; firing or subscribing to a signal it
// does not see throws (TryFire does nothing). Its own subscriptions go when its context is disposed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Zenject's SignalBus also has overloads that take an identifier (FireId, SubscribeId and the
    /// like). This stub has none of them, so a signal is found by its type alone.
    /// </summary>
    public class SignalBus
    {
        private readonly DiContainer _container;
        private readonly SignalBus _parent;
        private readonly Dictionary<(Type, object), SignalSubscription> _subscriptions = new Dictionary<(Type, object), SignalSubscription>();
        private bool _disposed;

        [Inject]
        internal SignalBus(DiContainer container)
        {
            _container = container;
            _parent = container.Parent?.TryResolve<SignalBus>();
        }

        public bool IsSignalDeclared<TSignal>() { return IsSignalDeclared(typeof(TSignal)); }

        public bool IsSignalDeclared(Type signalType) { return Declaration(signalType) != null; }

        public void Fire<TSignal>() { Fire(typeof(TSignal), New<TSignal>(), true); }

        public void Fire<TSignal>(TSignal signal) { Fire(typeof(TSignal), signal, true); }

        public void Fire(object signal) { Fire(signal.GetType(), signal, true); }

        public void TryFire<TSignal>() { Fire(typeof(TSignal), New<TSignal>(), false); }

        public void TryFire<TSignal>(TSignal signal) { Fire(typeof(TSignal), signal, false); }

        public void TryFire(object signal) { Fire(signal.GetType(), signal, false); }

        public void Subscribe<TSignal>(Action callback) { Subscribe(typeof(TSignal), callback, s => callback()); }

        public void Subscribe<TSignal>(Action<TSignal> callback) { Subscribe(typeof(TSignal), callback, s => callback((TSignal)s)); }

        public void Subscribe(Type signalType, Action<object> callback) { Subscribe(signalType, callback, callback); }

        public void Unsubscribe<TSignal>(Action callback) { Unsubscribe(typeof(TSignal), callback, true); }

        public void Unsubscribe<TSignal>(Action<TSignal> callback) { Unsubscribe(typeof(TSignal), callback, true); }

        public void Unsubscribe(Type signalType, Action<object> callback) { Unsubscribe(signalType, callback, true); }

        public void TryUnsubscribe<TSignal>(Action callback) { Unsubscribe(typeof(TSignal), callback, false); }

        public void TryUnsubscribe<TSignal>(Action<TSignal> callback) { Unsubscribe(typeof(TSignal), callback, false); }

        public void TryUnsubscribe(Type signalType, Action<object> callback) { Unsubscribe(signalType, callback, false); }

        private SignalDeclaration Declaration(Type signalType)
        {
            return _container.Signals.TryGetValue(signalType, out var d) ? d : _parent?.Declaration(signalType);
        }

        // A signal fired without a value is a new instance of its type.
        private object New<TSignal>()
        {
            if (!IsSignalDeclared<TSignal>()) return null;
            return Activator.CreateInstance(typeof(TSignal));
        }

        private void Fire(Type signalType, object signal, bool mustBeDeclared)
        {
            var declaration = Declaration(signalType);
            if (declaration == null)
            {
                if (mustBeDeclared) throw new ZenjectException("Fired undeclared signal '" + DiContainer.Name(signalType) + "'.");
                return;
            }
            declaration.Fire(signal);
        }

        private void Subscribe(Type signalType, object callback, Action<object> handler)
        {
            if (_disposed)
            {
                Debug.LogWarning("Ignored a subscription to signal '" + DiContainer.Name(signalType) + "' on a disposed SignalBus.");
                return;
            }
            var declaration = Declaration(signalType);
            if (declaration == null) throw new ZenjectException("Tried subscribing to undeclared signal '" + DiContainer.Name(signalType) + "'.");
            var key = (signalType, callback);
            if (_subscriptions.ContainsKey(key))
                throw new ZenjectException("Tried subscribing to signal '" + DiContainer.Name(signalType) + "' twice with the same callback.");
            var subscription = new SignalSubscription { Declaration = declaration, Handler = handler };
            declaration.Subscriptions.Add(subscription);
            _subscriptions.Add(key, subscription);
        }

        private void Unsubscribe(Type signalType, object callback, bool mustExist)
        {
            if (_subscriptions.Remove((signalType, callback), out var subscription)) subscription.Remove();
            else if (mustExist && !_disposed)
                throw new ZenjectException("Called unsubscribe for signal '" + DiContainer.Name(signalType) + "' but could not find the matching subscribe.");
        }

        /// <summary>Drops every subscription made through this bus, also those to signals of parent containers.</summary>
        internal void LateDispose()
        {
            // In Zenject, SignalBus implements ILateDisposable and its LateDispose is public. This
            // stub implements no such interface and keeps LateDispose internal.
            _disposed = true;
            foreach (var s in _subscriptions.Values.ToList()) s.Remove();
            _subscriptions.Clear();
        }
    }
}
