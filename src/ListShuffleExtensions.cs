using System.Collections.Generic;

/// <summary>
/// In-place random reordering of lists, drawn from UnityEngine.Random so a seeded run repeats.
/// </summary>
public static class ListShuffleExtensions
{
    /// <summary>
    /// Fisher-Yates shuffle: every order is equally likely.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
