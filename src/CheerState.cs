/*
 * Animator state that plays character sound 16 after the base entry setup.
 */
using UnityEngine;

public class CheerState : GenericAnimationStateBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        Character.PlaySound("16");
    }
}
