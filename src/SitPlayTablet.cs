/*
 * Animator state that adds nothing to its loopable base behaviour.
 */
using UnityEngine;

public class SitPlayTablet : LoopableAnimationStateBehaviour
{
}
