using System.Linq;
using UnityEngine;

/// <summary>
/// Gives arriving customers a table with all its seats free.
/// </summary>
public class SeatingManager
{
    /// <summary>
    /// A random free table; null while every table is taken.
    /// </summary>
    public Table GetFreeTable()
    {
        return Object.FindObjectsOfType<Table>().Where(table => table.IsFree()).ToList().GetRandomElement();
    }
}
