// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;
using System.Collections.Generic;

namespace RSG
{
    // Promises that settle as Update advances time (driven once per frame by the owner).
    public class PromiseTimer : IPromiseTimer
    {
        private class Wait
        {
            public Promise Promise;
            public Func<TimeData, bool> Predicate;
            public float StartTime;
            public int StartUpdates;
        }

        private readonly List<Wait> _waits = new List<Wait>();
        private float _curTime;
        private int _curUpdates;

        // Resolves on the first Update at which at least `seconds` have passed.
        public IPromise WaitFor(float seconds)
        {
            return WaitUntil(t => t.elapsedTime >= seconds);
        }

        // Resolves on the first Update where the predicate is true; rejects if it throws.
        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var wait = new Wait { Promise = new Promise(), Predicate = predicate, StartTime = _curTime, StartUpdates = _curUpdates };
            _waits.Add(wait);
            return wait.Promise;
        }

        public void Update(float deltaTime)
        {
            _curTime += deltaTime;
            _curUpdates++;
            // Snapshot: waits created by handlers during this Update are first checked on the next one.
            foreach (var wait in _waits.ToArray())
            {
                var data = new TimeData
                {
                    elapsedTime = _curTime - wait.StartTime,
                    deltaTime = deltaTime,
                    elapsedUpdates = _curUpdates - wait.StartUpdates
                };
                bool done;
                try { done = wait.Predicate(data); }
                catch (Exception ex)
                {
                    _waits.Remove(wait);
                    wait.Promise.Reject(ex);
                    continue;
                }
                if (done)
                {
                    _waits.Remove(wait);
                    wait.Promise.Resolve();
                }
            }
        }
    }
}
