using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Random picks among prioritised, weighted entries.
/// </summary>
public static class WeightedExtensions
{
    /// <summary>One of the entries of the highest priority, chosen by weight; the default when there are none.</summary>
    public static T PickByPriorityAndWeight<T>(this List<T> entries) where T : IWeighted, IPrioritised
    {
        if (entries.Count == 0)
            return default(T);
        int priority = entries.Max(entry => entry.GetPriority());
        var top = entries.FindAll(entry => entry.GetPriority() == priority);
        int roll = Random.Range(0, top.Sum(entry => entry.GetWeight()));
        foreach (var entry in top)
        {
            roll -= entry.GetWeight();
            if (roll < 0)
                return entry;
        }
        return top[top.Count - 1];
    }
}
