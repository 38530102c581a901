// Stand-in for UnityEngine.Time: the frame clock that Engine.Step advances.
namespace UnityEngine
{
    public static class Time
    {
        private static float _levelLoadTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This moves only when Advance runs. Unity's realtimeSinceStartup reads the real clock, so
        /// it also changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - _levelLoadTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
        }

        internal static void LevelLoaded() { _levelLoadTime = time; }

        internal static void ResetClock()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = _levelLoadTime = 0f;
            frameCount = 0;
        }
    }
}
