/*
 * Lists the seasonal events, Christmas and Valentine, as enum values starting at zero.
 */
using UnityEngine;

public enum SeasonalEventType
{
    Christmas,
    Valentine
}
