/*
 * Adds no members; it keeps ObstacleAnimationComponent's base behaviour.
 */
using UnityEngine;

namespace Match3
{
    public class BreadsterAnimationComponent : ObstacleAnimationComponent
    {

    }
}
