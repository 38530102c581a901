// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        IPromise Finally(Action onComplete);
        void Done(Action onResolved);
        void Done();
    }
}
