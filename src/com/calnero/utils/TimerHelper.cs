using System.Collections.Generic;
using System.Diagnostics;

namespace com.calnero.utils
{
    /// <summary>
    /// Named stopwatches for timing a piece of work; EndTimer logs how long it took.
    /// </summary>
    public static class TimerHelper
    {
        private static readonly Dictionary<string, Stopwatch> Timers = new Dictionary<string, Stopwatch>();

        public static void StartTimer(string name)
        {
            Timers[name] = Stopwatch.StartNew();
        }

        public static void EndTimer(string name)
        {
            Stopwatch stopwatch;
            if (Timers.TryGetValue(name, out stopwatch))
            {
                Timers.Remove(name);
                UnityEngine.Debug.Log(name + " took " + stopwatch.ElapsedMilliseconds + " ms");
            }
        }
    }
}
