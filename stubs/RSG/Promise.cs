// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;
using System.Collections.Generic;

namespace RSG
{
    // A promise with no value. Handlers added after settlement run at once.
    public class Promise : IPromise
    {
        // Raised for rejections that reach Done(); silent when nobody subscribed.
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private List<Action> _pending = new List<Action>();
        private Exception _error;

        public PromiseState CurState { get; private set; }

        public void Resolve() { Settle(PromiseState.Resolved, null); }

        public void Reject(Exception ex) { Settle(PromiseState.Rejected, ex ?? new Exception("Rejected with null.")); }

        private void Settle(PromiseState state, Exception error)
        {
            if (CurState != PromiseState.Pending)
                throw new PromiseStateException("Promise is already " + CurState + ".");
            _error = error;
            CurState = state;
            var pending = _pending;
            _pending = null;
            foreach (var run in pending) run();
        }

        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            Action run = () => { if (CurState == PromiseState.Resolved) onResolved(); else onRejected(_error); };
            if (CurState == PromiseState.Pending) _pending.Add(run); else run();
        }

        // Resolves `result` when `next` resolves, rejects it when `next` rejects.
        internal static void Chain(IPromise next, Promise result)
        {
            if (next == null) result.Resolve();
            else next.Then(result.Resolve).Catch(result.Reject);
        }

        public IPromise Then(Action onResolved)
        {
            return Then(() => { if (onResolved != null) onResolved(); return null; });
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            Subscribe(() =>
            {
                IPromise next;
                try { next = onResolved != null ? onResolved() : null; }
                catch (Exception ex) { result.Reject(ex); return; }
                Chain(next, result);
            }, result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(result.Resolve, e =>
            {
                try { if (onRejected != null) onRejected(e); }
                catch (Exception ex) { result.Reject(ex); return; }
                result.Resolve();
            });
            return result;
        }

        // Runs onComplete either way, then settles like this promise (rejects if onComplete throws).
        public IPromise Finally(Action onComplete)
        {
            var result = new Promise();
            Action<Exception> settle = e =>
            {
                try { if (onComplete != null) onComplete(); }
                catch (Exception ex) { result.Reject(ex); return; }
                if (e == null) result.Resolve(); else result.Reject(e);
            };
            Subscribe(() => settle(null), settle);
            return result;
        }

        public void Done(Action onResolved) { Then(onResolved).Done(); }

        public void Done() { Catch(ex => ReportUnhandled(this, ex)); }

        internal static void ReportUnhandled(object sender, Exception ex)
        {
            var handler = UnhandledException;
            if (handler != null) handler(sender, new ExceptionEventArgs(ex));
        }

        public static IPromise Resolved()
        {
            var p = new Promise();
            p.Resolve();
            return p;
        }

        public static IPromise Rejected(Exception ex)
        {
            var p = new Promise();
            p.Reject(ex);
            return p;
        }

        public static IPromise All(params IPromise[] promises) { return All((IEnumerable<IPromise>)promises); }

        // Resolves when every promise has resolved; rejects with the first rejection.
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var list = new List<IPromise>(promises);
            var result = new Promise();
            int remaining = list.Count;
            if (remaining == 0) result.Resolve();
            foreach (var p in list)
            {
                p.Then(() => { if (--remaining == 0 && result.CurState == PromiseState.Pending) result.Resolve(); })
                 .Catch(ex => { if (result.CurState == PromiseState.Pending) result.Reject(ex); });
            }
            return result;
        }

        public static IPromise Sequence(params Func<IPromise>[] fns) { return Sequence((IEnumerable<Func<IPromise>>)fns); }

        // Calls each function once the previous one's promise resolved; stops at the first rejection.
        public static IPromise Sequence(IEnumerable<Func<IPromise>> fns)
        {
            IPromise chain = Resolved();
            foreach (var fn in fns) chain = chain.Then(fn);
            return chain;
        }
    }
}
