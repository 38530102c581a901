/*
 * Creates and tracks character instances by name. Each prefab is loaded from Resources only once,
 * and live instances are kept in a name-keyed map that the instances' Destroyed event prunes.
 * Hiding is keyed: each HideCharacters key is added to a counter, characters made while any key is
 * held start hidden, and ShowCharacters reveals all of them only once the counter is open again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterManager
{
	public const string MainCharacterName = "Meg";

    /// <summary>
    /// Prefab cache keyed by prefab name. Nothing ever removes entries, so each prefab is loaded
    /// once.
    /// </summary>
    private Dictionary<string, Character> _loadedCharacters = new Dictionary<string, Character>();
	/// <summary>
	/// Live instances keyed by character name. CharacterDestroyed removes entries.
	/// </summary>
	private Dictionary<string, Character> _characters = new Dictionary<string, Character>();

	private KeyCounter _hideKeys = new KeyCounter( false );
	private KeyCounter _aiKeys = new KeyCounter( false );

	public Character CreateNewInstanceOfCharacter( string characterName )
	{
		// The old instance goes at once, so its entry is removed before the new one is added.
		if( _characters.ContainsKey( characterName ) ) Object.DestroyImmediate( _characters[characterName].gameObject );

		Character newInstance = CreateCharacter( characterName );

		CharacterAI ai = newInstance.GetComponent<CharacterAI>();
		// GetComponent returns null when the prefab has no CharacterAI, so the prefab must carry
		// one.
		ai.enabled = false;

		return newInstance;
	}

	public Character CreateOrGetCharacter( string characterName, string prefabName = null )
	{
		if( _characters.ContainsKey( characterName ) )
		{
			return _characters[characterName];
		}
		// For a name already registered, prefabName is ignored and the existing instance is
		// returned.
		return CreateCharacter( characterName, prefabName );
	}

    public Character CreateCharacter( string characterName, string prefabName = null )
	{
        if ( prefabName == null )
        {
            prefabName = characterName;
        }

        if ( !_loadedCharacters.ContainsKey( prefabName ) )
        {
            // Characters/ plus prefabName must exist in Resources, because a missing asset is
            // cached here as null.
            _loadedCharacters.Add( prefabName, Resources.Load<Character>( "Characters/" + prefabName ) );
        }

		Character character = Object.Instantiate( _loadedCharacters[prefabName] );
		character.name = characterName;
		// Dictionary.Add throws while the name is still registered, so any old instance must be
		// gone first.
		_characters.Add( characterName, character );
		// The Destroyed event is wired to CharacterDestroyed, which removes the entry under the
		// name it receives.
		character.Destroyed += CharacterDestroyed;

		// A character created while any hide key is held starts hidden, to match the others.
		if ( !_hideKeys.IsOpen() )
		{
			character.Hide();
		}

		return character;
	}

	public void DestroyCharacter( string characterName )
	{
		if( _characters.ContainsKey( characterName ) )
		{
			Character character = _characters[characterName];
			// Destroy is deferred to the end of the frame, and the map entry is not removed here.
			Object.Destroy( character.gameObject );
		}
		else
		{
			Debug.LogError( "CharacterManager:" + characterName + " is not found for destory." );
		}
	}

	public void DestroyAllCharactersImmediate()
	{
		// Iterates a copy, so changes to _characters during destruction cannot break the loop.
		var chars = _characters.Values.ToList();
		for( int i = chars.Count - 1; i >= 0; i-- )
		{
			Object.DestroyImmediate( chars[i].gameObject );
		}
	}

	public void CharacterDestroyed( string name )
	{
		_characters.Remove( name );
	}

	public void HideCharacters( string key )
	{
		foreach( Character character in _characters.Values )
		{
			character.Hide();
		}

		// ShowCharacters must later pass the same key to release this hide.
		_hideKeys.AddLock( key );
	}

	public void ShowCharacters( string key )
	{
		_hideKeys.RemoveLock( key );
		
		// While other keys are still held, removing one key shows nothing.
		if( _hideKeys.IsOpen() )
		{
			foreach( Character character in _characters.Values )
			{
				character.Show();
			}
		}
	}
}
