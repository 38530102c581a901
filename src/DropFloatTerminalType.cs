/*
 * Enumerates four kinds, Coin, Star, Level and Life, with implicit values counting up from zero.
 */
using UnityEngine;

public enum DropFloatTerminalType
{
    Coin,
    Star,
    Level,
    Life
}
