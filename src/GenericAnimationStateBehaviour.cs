/*
 * Base animator state. On entry it caches the animator's Character and renderer controller, hides
 * every item and shows the RequiredItems ids. On exit it calls FinishCallback if one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericAnimationStateBehaviour : StateMachineBehaviour
{
	public List<int> RequiredItems;
	public Action FinishCallback;
	public string EnterParameter;

	protected Character Character;
	protected CharacterRendererController ItemController;
    protected Animator Animator;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		if( !Character )
		{
			Character = animator.GetComponent<Character>();
		}

		if ( !ItemController )
		{
			ItemController = animator.GetComponent<CharacterRendererController>();
		}
        
        ItemController.HideAll();

		// RequiredItems must not be null. An empty list leaves all items hidden.
		RequiredItems.ForEach( ( i ) =>
		{
			ItemController.ShowItem( i );
		} );

		Animator = animator;
	}

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if(FinishCallback != null)
        {
            FinishCallback();
        }
    }
}
