/*
 * Extends Transform with a jump that bounces along X while it travels. One DOTween sequence runs
 * linear Y and Z tweens toward the end point alongside a looping relative X tween, and an update
 * callback adds an eased X offset so the object also drifts toward the end X.
 */
using UnityEngine;
using DG.Tweening;

public static class DOTweenExtansions
{
    public static Sequence DOJumpVertical(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool isRelative = false, bool snapping = false)
    {
        // Fewer than one jump is raised to one, so the loop count and the leg-duration divisor are
        // never zero.
        if(numJumps < 1) numJumps = 1;
        float startPosX = target.position.x;
        float offsetX   = -1;
        bool  offsetXSet = false;
        var   s         = DOTween.Sequence();
        s.Append(DOTween.To(() => target.position, x => target.position = x, new Vector3(0, endValue.y, 0), duration)
                .SetOptions(AxisConstraint.Y, snapping).SetEase(Ease.Linear))
         .Join(DOTween.To(() => target.position, x => target.position = x, new Vector3(0, 0, endValue.z), duration)
                .SetOptions(AxisConstraint.Z, snapping).SetEase(Ease.Linear))
         .Join(DOTween.To(() => target.position, x => target.position = x, new Vector3(jumpPower, 0, 0), duration/(numJumps * 2))
                .SetOptions(AxisConstraint.X, snapping).SetEase(Ease.OutQuad).SetRelative().SetLoops(numJumps * 2, LoopType.Yoyo)) // Jump on X (Loop it)
         .SetTarget(target).SetEase(DOTween.defaultEaseType)
         .OnUpdate(  () =>
                {
                    if(!offsetXSet)
                    {
                        offsetXSet = true;
                        // Computed once, at the first update: start x 2 and end x 5 give an offset
                        // of 3, while with isRelative the end x itself is the offset.
                        offsetX = isRelative ? endValue.x : endValue.x - startPosX; // Set offset after first glance
                    }
                    Vector3 p = target.position; 
                    p.x += DOVirtual.EasedValue(0, offsetX, s.ElapsedDirectionalPercentage(), Ease.OutQuad); // Also move X
                    target.position = p; 
                }
            );

        return s;
    }
    
}
