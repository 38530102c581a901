/*
 * Runs idle cutscenes for a character. Work asks IdleManager for the next idle, starts it in idle
 * mode and chains Work again when it completes, recording each choice in IdleHistory. Work also
 * runs when the quest manager reports a free game state and when skin selection ends. A starting
 * cutscene or the start of skin selection stops the current idle. When no idle is found, the
 * character can walk to a spawn locator and be destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Zenject;

public class CutsceneAI : CharacterAI
{
	[Inject] private CharacterManager _characterManager;
	[Inject] private LocatorLoader _locatorLoader;
	[Inject] private IdleManager _idleManager;
	[Inject] private CutsceneManager _cutsceneManager;
	[Inject] private ExtendedQuestManager _extendedQuestManager;

	/// <summary>
	/// When set, Work sends the character away instead of leaving it idle when no idle cutscene is
	/// found.
	/// </summary>
	[SerializeField] private bool LeaveOnNothingToDo;
	[SerializeField] private bool ListenMouseClicks;

	/// <summary>
	/// Gains an entry for every idle started and is passed with the current cutscene to
	/// TryFindIdleCutscene.
	/// </summary>
	[SerializeField, ReadOnly] private List<IdleData> IdleHistory;

	private string _cutsceneName;
	private Cutscene _cutscene;
	private List<MapLocatorGroupComponent> _spawnLocators;

	private void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
        base.Start();

		_spawnLocators = _locatorLoader.GetLocatorGroupList( 1, LocatorTypeDefinitions.LocatorGroupTypes.AISpawnLocators );
		_extendedQuestManager.OnGameStateFree += Work;

		// If a cutscene is already running, the first Work waits for OnGameStateFree instead.
		if( cutsceneManager.IsAnyCutsceneRunning() == false )
			Work();
	}

	protected override void OnCutscene( CutsceneSignal cutsceneSignal )
	{
		if( cutsceneSignal.IsStarted )
		{
			Stop();
		}
	}

	protected override void OnSkinSelection( SkinSelectionSignal skinSelectionSignal )
	{
		if( skinSelectionSignal.IsCutscenePlaying ) return;
		if( skinSelectionSignal.IsInSelectionMode )
		{
			Stop();
		}
		else
		{
			Work();
		}
	}

    private void OnMouseDown()
    {
        // A visible speech balloon takes the click first, and nothing else happens.
        if (Character.SpeechBalloon.isActiveAndEnabled)
        {
            Character.SpeechBalloon.OnClick();
            return;
        }
		// A click starts nothing unless clicks are enabled and an idle cutscene is currently set.
		if (ListenMouseClicks == false || _cutscene == null) return;
		
		_idleManager.TryFindUserClickCutscene( Character.CharacterPanelId, out IdleData idleData );
		if( idleData != null )
		{
			_cutscene = _cutsceneManager.GetCutscene( idleData.CutsceneName );
			_cutscene.ExecutionMode = ExecutionMode.Idle;
			IdleHistory.Add( idleData );
			_cutscene.Start();
		}
		else
		{
			Debug.Log( name + " nothing to do on click." );
		}
    }

	[Button]
	public void Work()
	{
		_idleManager.TryFindIdleCutscene( Character.CharacterPanelId, out IdleData idleData, _cutscene, IdleHistory );

		if( idleData != null )
		{
			_cutscene = _cutsceneManager.GetCutscene( idleData.CutsceneName );
			_cutscene.ExecutionMode = ExecutionMode.Idle;
			_cutsceneName = _cutscene.CutsceneName;

			IdleHistory.Add( idleData );
			// Each finished idle calls Work again, so idles chain until none is found.
			_cutscene.Start().Then( Work );
		}
		else
		{
			Debug.Log( name + " nothing to do." );
			if( LeaveOnNothingToDo )
				Exit();
		}
	}

	[Button]
	private void Stop()
	{
		// Acts only while an idle is set: pauses and forgets it, resets the character and releases
		// its locator.
		if( _cutscene != null )
		{
			_cutscene.Pause();
			_cutscene = null;
			_cutsceneName = string.Empty;

			Character.Reset();
			RemoveCurrentLocator();
		}
	}

	[Button]
	private void Exit()
	{
		if( IsSitting() )
		{
			Stand();
		}

		Transform exitLocation = _spawnLocators.GetRandomElement().transform;
		Character.MoveTo( exitLocation, ( a, b ) => 
		{ 
			 // Destroyed by GameObject name, which must match the key CharacterManager registered
			 // it under.
			 _characterManager.DestroyCharacter( name );
		} );
	}

	private void OnDestroy()
	{
		// Unsubscribed first, so a later free game state does not call Work on a destroyed object.
		_extendedQuestManager.OnGameStateFree -= Work;

		if( _cutscene != null )
		{
			_cutscene.Pause();
			_cutscene = null;
			_cutsceneName = string.Empty;
		}

		base.OnDestroy();
	}
}
