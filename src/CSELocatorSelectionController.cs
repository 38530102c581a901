/*
 * Holds UI dropdowns for picking an area, a locator type and a locator, along with an area-change
 * callback and two services injected by Zenject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CSELocatorSelectionController : MonoBehaviour
{
    public Dropdown areaDropdown;
    public Dropdown locatorTypeDropdown;
    public Dropdown locatorDropdown;

    public Action<AreaData> OnAreaChangedAction;

    [Inject]
    AreaDataManager areaDataManager;

    [Inject]
    LocatorLoader locatorLoader;
}
