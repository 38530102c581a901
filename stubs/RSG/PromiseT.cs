// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;
using System.Collections.Generic;

namespace RSG
{
    // A promise carrying a value of type T. Handlers added after settlement run at once.
    public class Promise<T> : IPromise<T>
    {
        private List<Action> _pending = new List<Action>();
        private T _value;
        private Exception _error;

        public PromiseState CurState { get; private set; }

        public void Resolve(T value) { Settle(PromiseState.Resolved, value, null); }

        public void Reject(Exception ex) { Settle(PromiseState.Rejected, default(T), ex ?? new Exception("Rejected with null.")); }

        private void Settle(PromiseState state, T value, Exception error)
        {
            if (CurState != PromiseState.Pending)
                throw new PromiseStateException("Promise is already " + CurState + ".");
            _value = value;
            _error = error;
            CurState = state;
            var pending = _pending;
            _pending = null;
            foreach (var run in pending) run();
        }

        private void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
        {
            Action run = () => { if (CurState == PromiseState.Resolved) onResolved(_value); else onRejected(_error); };
            if (CurState == PromiseState.Pending) _pending.Add(run); else run();
        }

        public IPromise Then(Action<T> onResolved)
        {
            return Then(v => { if (onResolved != null) onResolved(v); return null; });
        }

        public IPromise Then(Func<T, IPromise> onResolved)
        {
            var result = new Promise();
            Subscribe(v =>
            {
                IPromise next;
                try { next = onResolved != null ? onResolved(v) : null; }
                catch (Exception ex) { result.Reject(ex); return; }
                Promise.Chain(next, result);
            }, result.Reject);
            return result;
        }

        public IPromise<R> Then<R>(Func<T, IPromise<R>> onResolved)
        {
            var result = new Promise<R>();
            Subscribe(v =>
            {
                IPromise<R> next;
                try { next = onResolved(v); }
                catch (Exception ex) { result.Reject(ex); return; }
                if (next == null) result.Resolve(default(R));
                else next.Then(result.Resolve).Catch(result.Reject);
            }, result.Reject);
            return result;
        }

        // The returned promise keeps this value, or resolves with default(T) after a handled rejection.
        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            var result = new Promise<T>();
            Subscribe(result.Resolve, e =>
            {
                try { if (onRejected != null) onRejected(e); }
                catch (Exception ex) { result.Reject(ex); return; }
                result.Resolve(default(T));
            });
            return result;
        }

        public void Done(Action<T> onResolved) { Then(onResolved).Done(); }

        public void Done() { Catch(ex => Promise.ReportUnhandled(this, ex)); }

        public static IPromise<T> Resolved(T value)
        {
            var p = new Promise<T>();
            p.Resolve(value);
            return p;
        }
    }
}
