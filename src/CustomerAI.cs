/*
 * Drives a customer bound to one table. After Init, Start either begins an action at a table
 * locator immediately or walks there first. The customer then sits or stands depending on the
 * locator, and finally walks to a random spawn locator and is destroyed through CustomerManager.
 * Sitting may place a random unlocked dish and calls OnSit on the table, then waits until the
 * table allows standing and cutscenes end. _state tracks progress: a cutscene removes every
 * customer not sitting, and skin selection removes all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

[RequireComponent( typeof( Character ) )]
public class CustomerAI : CharacterAI
{
	[Inject] private LocatorLoader _locatorLoader;
	[Inject] private CustomerManager _customerManager;
	[Inject] private SeatingManager _seatingManager;
	[Inject] private FoodManager _foodManager;
	[Inject] private GameConfigurationManager _configManager;
	
	/// <summary>
	/// Set through Init. Every target lookup and every sit or stand notification goes through it.
	/// </summary>
	[SerializeField] private Table Table;

	/// <summary>
	/// Filled in Start from spawn locator group list 1. Exit picks one of these at random.
	/// </summary>
	private List<MapLocatorGroupComponent> SpawnLocators;

	private State _state = State.Nothing;
	private bool _startInAction;
	/// <summary>
	/// Set only inside the sit callback, so OnDestroy releases the seat only when Table.OnSit was
	/// actually called.
	/// </summary>
	private bool _seated;

	public enum State
	{
		Nothing,
		Waiting,
		MovingATarget,
		ItemStandAction,
		ItemSitAction,
		ItemlessAction,
		Exiting
	}

	private void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		base.Start();

		SpawnLocators = _locatorLoader.GetLocatorGroupList( 1, LocatorTypeDefinitions.LocatorGroupTypes.AISpawnLocators );

		if( _startInAction ) StartInAction();
		else Work();
	}

	/// <summary>
	/// Must run before Start, which reads _startInAction to choose between acting at once and
	/// walking.
	/// </summary>
	public void Init(bool startSitting, Table table)
	{
		Table = table;
		_startInAction = startSitting;
	}

	private void Work()
	{
		_state = State.Nothing;
		FindAnAction();
	}

	private void StartInAction() 
	{
		// No walking here: the customer goes straight into the sit or stand action.
		MapLocatorGroupComponent target = FindItemTarget();
		if( target )
		{
			DecideItemAction( target );
		}
		else
		{
			Debug.LogError( name + " has no suitable chair for StartInAction " + Table.name );
			// With no usable locator at the table, the customer is removed at once.
			_customerManager.DestroyCustomer( Character );
		}
	}

	private void Exit()
	{
		_state = State.Exiting;
		RemoveCurrentLocator();

		Transform exitLocation = SpawnLocators.GetRandomElement().transform;
		// The arrival callback destroys the customer whatever its arguments are.
		Character.MoveTo( exitLocation, ( a, b ) => 
		{ 
			_customerManager.DestroyCustomer( Character );
		} );
	}

	protected override void OnCutscene( CutsceneSignal cutsceneSignal )
	{
		// A sitting customer stays through a cutscene, and a customer in any other state is
		// removed.
		if( _state != State.ItemSitAction )
		{
			_customerManager.DestroyCustomer( Character );
		}
	}

	protected override void OnSkinSelection( SkinSelectionSignal skinSelectionSignal )
	{
		_customerManager.DestroyCustomer( Character );
	}

	private void FindAnAction()
	{
		var target = FindItemTarget();

		if ( target )
		{
			MoveToItemAction( target );
		}
		else
		{
			Debug.LogError( name + " has nothing to do!" );
			// Retries after one second, because WaitAction without a follow-up calls Work again.
			StartCoroutine( WaitAction( 1 ) );
		}
	}

	private void MoveToItemAction( MapLocatorGroupComponent target )
	{
		_state = State.MovingATarget;

		Character.MoveTo( target.GetMoveLocation(), ( character, arrived ) =>
		{
			Debug.Log( name + " finished moving to " + target + " " + character + " " + arrived );
			DecideItemAction( target );
		} );
	}

	private void DecideItemAction( MapLocatorGroupComponent targetWithItem )
	{
		if( targetWithItem.HasSitLocator() )
		{
			// Sit locators take precedence over stand locators when a group has both.
			StartCoroutine( ItemSitAction( targetWithItem ) );
		}
		else if( targetWithItem.HasStandLocator() )
		{
			StartCoroutine( ItemStandAction( targetWithItem ) );
		}
		else
		{
			Debug.LogError( targetWithItem + " has no suitable locator." );
			// With neither kind of locator, the customer waits one second and then leaves.
			StartCoroutine( WaitAction( 1, Exit ) );
		}
	}

	public IEnumerator ItemSitAction( MapLocatorGroupComponent targetWithItem )
	{
		_state = State.ItemSitAction;

		var locator = targetWithItem.GetSitLocator();

		bool sitCompleted = false;
		Character.Sit( locator.transform.position, locator.transform.rotation.eulerAngles, "Sit", delegate
		{
			// Integer Random.Range(0, 99) yields 0 to 98. At the default of 100 the dish is always
			// placed unless the manager is paused, and a setting of 50 passes for 0 to 49, which
			// is 50 values out of 99.
			if( ( _customerManager.IsPaused() == false ) && ( Random.Range( 0, 99 ) < _configManager.GetIntConfiguration( "Customer.PlaceDishPercentage", 100 ) ) )
			{
				PutDish( _foodManager.GetRandomUnlockedFood() );
			}
			Table.OnSit();
			_seated = true;
			sitCompleted = true;
		} );

		// Waits in order: sitting done, then the table allowing standing, then no cutscene running
		// unless the table forces standing.
		yield return new WaitUntil( () => sitCompleted );

		yield return new WaitUntil( () => Table.CanStand() );

		yield return new WaitUntil( () => ( cutsceneManager.IsAnyCutsceneRunning() == false || Table.IsForceStand() ) );

		// A random delay of up to one second, so customers at one table need not stand on the same
		// frame.
		yield return new WaitForSeconds( Random.Range( 0f, 1f ) );

		Stand();
		// Balances the earlier OnSit. _state moves to Waiting right after, so OnDestroy will not
		// call OnStand a second time.
		Table.OnStand();

		_state = State.Waiting;
		yield return new WaitForSeconds( 0.5f );
		Exit();
	}

	public IEnumerator ItemStandAction( MapLocatorGroupComponent targetWithItem )
	{
		_state = State.ItemStandAction;

		var locator = targetWithItem.GetItemStandLocator();

		// Only a customer that started in action is snapped onto the stand locator, because others
		// reached it by walking.
		if ( _startInAction )
		{
			Character.SetPosition( locator.transform.position );
		}

		Character.LookAt( targetWithItem.transform.position );

		string animationName = GetAnimationName( targetWithItem );

		// Stand timeline: wait 3 s, play the action, wait 10 s, play it again, then wait for the
		// table and for cutscenes.
		yield return new WaitForSeconds( 3 );

		Character.PlayAction( animationName, 5 );

		yield return new WaitForSeconds( 10 );

		Character.PlayAction( animationName, 5 );

		yield return new WaitUntil( () => Table.CanStand() );

		// Unlike sitting, no force-stand override applies here.
		yield return new WaitWhile( () => cutsceneManager.IsAnyCutsceneRunning() );

		yield return new WaitForSeconds( Random.Range( 0f, 1f ) );

		_state = State.Waiting;
		Exit();
	}

	private IEnumerator WaitAction( float waitTime, System.Action doAfter = null )
	{
		_state = State.Waiting;

		yield return new WaitForSeconds( waitTime );

		if ( doAfter != null )
		{
			doAfter();
		}
		else
		{
			Work();
		}
	}

	private MapLocatorGroupComponent FindItemTarget()
	{
		// The chosen group becomes the current locator as soon as it is found, before any walk
		// begins.
		var target = Table.GetSuitableLocator();

		if ( target )
		{
			SetCurrentLocator( target );
		}

		return target;
	}

	private string GetAnimationName( MapLocatorGroupComponent targetWithItem )
	{
		MapItemBase mapItem = targetWithItem.GetComponentInParent<MapItemBase>();
		if ( mapItem != null )
		{
			// Matches on the GameObject name: Statue and Picture02 get their own animations, and
			// anything else, or no MapItemBase, gets Clap.
			if ( mapItem.name == "Statue" )
				return "WatchingDuck";
			else if ( mapItem.name == "Picture02" )
				return "DiningHall";
		}

		return "Clap";
	}

	public bool IsInGroup()
	{
		// True when the parent has other children besides this one. Requires a parent transform.
		return transform.parent.childCount > 1;
	}

	public bool IsMoving()
	{
		return _state == State.MovingATarget;
	}

	private void OnDestroy()
	{
		// Releases the table seat only if OnSit ran and Stand had not yet moved _state on.
		if( _state == State.ItemSitAction && _seated )
		{
			Table.OnStand();
		}
		base.OnDestroy();
	}
}
