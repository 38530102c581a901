using UnityEngine;
using Zenject;

/// <summary>
/// Hides this character while an outfit is being chosen. If the seat it used is gone afterwards, it
/// is moved to another seat on the same item.
/// </summary>
public class CharacterSaveChairOnSkinSelection : MonoBehaviour
{
	[Inject] private SignalBus _signalBus;
	private Character _character;
	private CharacterAI _ai;
	private MapItemVisualController _itemCache;


	private void Awake()
	{
		_character = GetComponent<Character>();
		_ai = GetComponent<CharacterAI>();
	}

	private void Start()
	{
		// Subscribed in Start, so signals sent before Start are missed.
		_signalBus.Subscribe<SkinSelectionSignal>( OnSkinSelection );
	}

	private void OnSkinSelection(SkinSelectionSignal skinSelectionSignal )
	{
		// Selection during a cutscene neither hides nor reseats.
		if( skinSelectionSignal.IsCutscenePlaying ) return;

		if( skinSelectionSignal.IsInSelectionMode )
		{
			OnSkinSelectionBegin();
		}
		else
		{
			OnSkinSelectionEnd();
		}
	}


	/// <summary>
	/// Remembers the seated item only if the current locator has a sit spot, so standing characters
	/// are only shown again.
	/// </summary>
	public void OnSkinSelectionBegin()
	{
		_character.Hide();
		// The item of an earlier selection is forgotten, so only this one's seat is remembered.
		_itemCache = null;
		MapLocatorGroupComponent currentLocator = _ai.GetCurrentLocator();
		if( currentLocator != null && currentLocator.HasSitLocator() )
		{
			_itemCache = currentLocator.GetComponentInParent<MapItemVisualController>();
		}
	}

	public void OnSkinSelectionEnd()
	{
		_character.Show();
		MapLocatorGroupComponent currentLocator = _ai.GetCurrentLocator();	
		// A deactivated locator means the remembered item's seating changed, so pick a random
		// active group on that item that is free and has a seat; with none the character stays.
		if( _itemCache != null && currentLocator.gameObject.activeInHierarchy == false )
		{
			MapLocatorGroupComponent newSitLocator = _itemCache.GetActiveLocatorGroups().FindAll( group => !group.IsReserved() && group.HasSitLocator() ).GetRandomElement();
			if( newSitLocator == null ) return;
			_ai.SetCurrentLocator( newSitLocator );

			var sitLocator = newSitLocator.GetSitLocator();
			_character.ChangeSeat( sitLocator.transform.position, sitLocator.transform.eulerAngles );
		}	
	}

	private void OnDestroy()
	{
		// TryUnsubscribe tolerates a handler that was never added, for example when destroyed
		// before Start.
		_signalBus?.TryUnsubscribe<SkinSelectionSignal>( OnSkinSelection );
	}
}
