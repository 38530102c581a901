// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
namespace RSG
{
    // Timing information passed to a PromiseTimer.WaitUntil predicate.
    public struct TimeData
    {
        // Seconds since the wait started.
        public float elapsedTime;
        // Seconds passed to the latest Update.
        public float deltaTime;
        // Updates since the wait started.
        public int elapsedUpdates;
    }
}
