/*
 * Loads the character catalogue and the speaker sprite bundle through the base manager's preload,
 * then lets callers look characters up by id or template name. It keeps a list of task-unlocked
 * character ids and raises badges on a first unlock. It also hands out thumbnail, speaker,
 * material and bio assets. The thumbnail atlas is loaded from Resources on first request and
 * released when the active scene changes away from MainScene. This is why the scene handler is
 * attached in initialization and detached in Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FluxCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;
using com.calnero.managers;
using com.calnero.quests;

/// <summary>
/// Serialized list of characters with an id dictionary that is rebuilt after each deserialization
/// and skipped by Newtonsoft JSON.
/// </summary>
public class CharacterInfoCollection : ScriptableObject, ISerializationCallbackReceiver
{
	public List<CharacterInfo> Characters = new List<CharacterInfo>();
	[Newtonsoft.Json.JsonIgnore]
	public Dictionary<string, CharacterInfo> CharacterDic = new Dictionary<string, CharacterInfo>();

	public void OnAfterDeserialize()
	{
		foreach ( var c in Characters )
		{
			// Indexer assignment, so a repeated Id overwrites the earlier entry instead of
			// throwing and the last one in the list wins. Entries are only added or overwritten
			// here, never cleared.
			CharacterDic[c.Id] = c;
		}
	}

	public void OnBeforeSerialize()
	{
	}
}

public sealed class CharacterInfoManager : ZenjectBaseManager<CharacterInfoManager>
{
	[Inject] private QuestManager _questManager;
	[Inject] private BadgeManager _badgeManager;

	private const string CollectionPath = "Characters";

	private const string AtlasPath = "Atlases/CharacterThumbnailAtlas";

	private CharacterInfoCollection _characterCollection;

	private SpriteAtlas _characterUnlockAtlas;

	private AssetBundle _speakerSpriteBundle;

	private const string DuckId = "50";

	private List<string> _taskUnlockedCharacters = new List<string>();

	/// <summary>
	/// The collection and bundle arrive through callbacks that set the fields, and the coroutine
	/// then yields on WaitForAssets.
	/// </summary>
	protected override IEnumerator PreloadAssets()
	{
		ReadCollection<CharacterInfoCollection>(CollectionPath, collection =>
		{
			_characterCollection = collection;
		});

		GetAssetBundleLocked( "character_sprites", nameof(CharacterInfoManager), bundle => 
		{
			_speakerSpriteBundle = bundle;
		} );

		yield return WaitForAssets();
	}

	protected override IEnumerator InitializeManager()
	{
		// The handler is removed again in Dispose. It frees the thumbnail atlas after leaving
		// MainScene.
		SceneManager.activeSceneChanged += OnActiveSceneChanged;

		SetManagerReady();

		yield break;
	}

	public CharacterInfo GetCharacterById( string id )
	{
		// Throws KeyNotFoundException for an unknown id. The template-name lookup instead returns
		// the type's default when nothing matches.
		return _characterCollection.CharacterDic[id];
	}

	public CharacterInfo GetCharacterByTemplateName( string templateName )
	{
		return _characterCollection.Characters.Find( i => i.TemplateName == templateName );
	}

	public List<CharacterInfo> GetCharacters()
	{
		// Returns the live list itself, so changes made by a caller alter the collection.
		return _characterCollection.Characters;
	}

	public bool IsUnlocked( string id )
	{
		// Linear scan that stays false until AddTaskUnlockedCharacter has stored the id.
		return _taskUnlockedCharacters.Any( c => c == id );
	}

	public void AddTaskUnlockedCharacter( string id, bool firstTime )
	{
		// Duplicates are not checked, so one id can be stored twice. IsUnlocked gives the same
		// answer either way.
		_taskUnlockedCharacters.Add( id );
		
		// Only a first unlock raises the badges. The per-character key appends the id, so id 50
		// gives taskpopup.contacts.character50.
		if ( firstTime )
		{
			_badgeManager.AddBadge( "taskpopup.contacts" );
			_badgeManager.AddBadge( "taskpopup.asset" );
			_badgeManager.AddBadge( "taskpopup.contacts.character" + id );
		}
	}

	public Sprite GetSprite( CharacterInfo info, bool isLocked )
	{
		// Loaded lazily on first use and set back to null by OnActiveSceneChanged, so the next
		// call after leaving MainScene loads it again.
		if ( _characterUnlockAtlas == null )
		{
			_characterUnlockAtlas = Resources.Load<SpriteAtlas>( AtlasPath );
		}
		var spriteName = FluxUtils.stringArrayToString( "UI_friends_image_", info.TemplateName, isLocked ? "Inactive" : string.Empty );
		return _characterUnlockAtlas.GetSprite( spriteName );
	}

	public Sprite GetSpeakerSprite( string spriteName )
	{
		// Null until the bundle callback has run, so early callers get null rather than an
		// exception.
		if ( _speakerSpriteBundle == null )
			return null;

		return _speakerSpriteBundle.LoadAsset<Sprite>( spriteName );
	}

	public Material GetSpeakerSpriteMaterial( string spriteName )
	{
		if ( _speakerSpriteBundle == null )
			return null;

		// The material is looked up under the sprite name followed by the _SplitMatUI suffix.
		return _speakerSpriteBundle.LoadAsset<Material>( spriteName + "_SplitMatUI" );
	}

	public Sprite GetBioSprite( string characterTemplateName )
	{
		if ( _speakerSpriteBundle == null )
			return null;

		// The template name is appended with no separator: a template named Ann gives
		// UI_friends_bg_bioAnn.
		return _speakerSpriteBundle.LoadAsset<Sprite>( "UI_friends_bg_bio" + characterTemplateName );
	}

	public bool IsDuckUnlocked()
	{
		// The character stored under id 50 counts as the duck.
		return IsUnlocked( DuckId );
	}

	public override void Dispose()
	{
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		base.Dispose();
	}

	private void OnActiveSceneChanged( Scene prev, Scene next )
	{
		// Only leaving MainScene frees the atlas. The implicit bool check skips the unload when
		// the atlas was never loaded or has already been destroyed.
		if ( prev.name == "MainScene" && _characterUnlockAtlas )
		{
			Resources.UnloadAsset( _characterUnlockAtlas );
			_characterUnlockAtlas = null;
		} 
	}
}
