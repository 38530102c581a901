using System;
using System.Collections.Generic;

/// <summary>
/// Picks from and walks through collections.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// A random element, drawn from UnityEngine.Random; the default value (null) for an empty list.
    /// </summary>
    public static T GetRandomElement<T>(this IList<T> list)
    {
        return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : default(T);
    }

    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
            action(item);
    }
}
