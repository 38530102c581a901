using System.Linq;
using UnityEngine;

/// <summary>
/// A café table, seating one group of customers at its sit locator groups. Once the first of them
/// sits they eat for MealDuration and may then stand; after twice that they stand even while a
/// cutscene plays.
/// </summary>
public class Table : MonoBehaviour
{
    [SerializeField] private float MealDuration = 30f;

    private int _seatedCount;
    private float _mealEnd;

    public int SeatCount
    {
        get { return GetComponentsInChildren<MapLocatorGroupComponent>().Count(group => group.HasSitLocator()); }
    }

    /// <summary>
    /// Free while it has seats and nobody holds any of them.
    /// </summary>
    public bool IsFree()
    {
        return SeatCount > 0 && GetComponentsInChildren<MapLocatorGroupComponent>().All(group => !group.IsReserved());
    }

    /// <summary>
    /// A seat nobody holds; null when every seat is taken.
    /// </summary>
    public MapLocatorGroupComponent GetSuitableLocator()
    {
        return GetComponentsInChildren<MapLocatorGroupComponent>().FirstOrDefault(group => !group.IsReserved() && group.HasSitLocator());
    }

    public void OnSit()
    {
        if (_seatedCount++ == 0)
            _mealEnd = Time.time + MealDuration;
    }

    public void OnStand()
    {
        _seatedCount--;
    }

    public bool CanStand()
    {
        return Time.time >= _mealEnd;
    }

    public bool IsForceStand()
    {
        return Time.time >= _mealEnd + MealDuration;
    }
}
