using System.Collections.Generic;

namespace Match3.Extension
{
    /// <summary>
    /// Reordering of lists that every client repeats for the same seed.
    /// </summary>
    public static class SeededShuffleExtensions
    {
        /// <summary>Fisher-Yates shuffle drawn from a generator seeded with the given number.</summary>
        public static void Shuffle<T>(this IList<T> list, int seed)
        {
            var random = new System.Random(seed);
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
