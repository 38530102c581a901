/*
 * Lists newspaper layout choices; None is the first member, so it is the zero default.
 */
using UnityEngine;

public enum NewspaperLayout
{
    None,
    DailyDrift,
    RelaseNews,
    Support,
    CommunityNews
}
