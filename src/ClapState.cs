/*
 * Loopable animator state that plays character sound 15 after the base entry setup.
 */
using UnityEngine;

public class ClapState : LoopableAnimationStateBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        Character.PlaySound("15");
    }
}
