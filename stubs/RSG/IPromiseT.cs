// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise<R> Then<R>(Func<T, IPromise<R>> onResolved);
        IPromise Then(Func<T, IPromise> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
        void Done(Action<T> onResolved);
        void Done();
    }
}
