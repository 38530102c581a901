// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;

namespace RSG
{
    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
    }
}
