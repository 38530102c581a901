// Stand-in for UnityEngine.Random: seedable with InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) { _random = new System.Random(seed); }

        public static float value { get { return (float)_random.NextDouble(); } }

        /// <summary>Integer range: min inclusive, max exclusive (min when they are equal).</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)_random.NextDouble(); }

    }
}
