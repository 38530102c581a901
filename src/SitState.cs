/*
 * Sitting state that, for characters with a CustomerAI, fires a weighted random variation trigger
 * every 5 to 29 seconds until the state exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SitState : GenericAnimationStateBehaviour
{
    private CustomerAI _customerAi;
    private List<string> _sitVariationTriggers = new List<string>();
    private Coroutine _randomActionRoutine;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        _customerAi = Character.GetComponent<CustomerAI>();
        // Each entry builds the list afresh from the customer's dish and group.
        _sitVariationTriggers.Clear();

        if (_customerAi != null)
        {
            if (_customerAi.HasDish())
            {
                // Repeated entries act as weights. With both a dish and a group the list has six
                // items, so SitEat is picked three times in six.
                _sitVariationTriggers.Add("SitEat");
                _sitVariationTriggers.Add("SitEat");
                _sitVariationTriggers.Add("SitEat");
            }

            if (_customerAi.IsInGroup())
            {
                _sitVariationTriggers.Add("Speak");
                _sitVariationTriggers.Add("Speak");
            }

            // SitHandRaise is always added, so the list is never empty and the loop runs until it
            // is stopped.
            _sitVariationTriggers.Add("SitHandRaise");

            // Started on the Character because a StateMachineBehaviour cannot run coroutines
            // itself. OnStateExit stops it.
            _randomActionRoutine = Character.StartCoroutine( DoRandomSitingAction() );
        }
    }

    private IEnumerator DoRandomSitingAction()
    {
        while (_sitVariationTriggers.Count > 0)
        {
            // Integer Random.Range excludes 30, so each wait lasts 5 to 29 whole seconds.
            yield return new WaitForSeconds(Random.Range(5, 30));
            // Uses the Animator cached by the base class on entry.
            Animator.SetTrigger(_sitVariationTriggers.GetRandomElement());
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateExit(animator, animatorStateInfo, layerIndex);

        if ( _randomActionRoutine != null )
        {
            Character.StopCoroutine( _randomActionRoutine );
        }
    }
}
