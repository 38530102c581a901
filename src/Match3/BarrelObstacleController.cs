/*
 * Adds no behaviour of its own; barrel obstacles use the base ObstacleController unchanged.
 */
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BarrelObstacleController : ObstacleController
    {
    }
}
