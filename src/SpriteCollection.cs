/*
 * An asset that holds a sprite list, indexed by name on enable for GetSprite.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class SpriteCollection : ScriptableObject
{
    [SerializeField]
    [ReorderableList]
    private List<Sprite> Sprites;


    private Dictionary<string,Sprite> _cacheDictionary=new Dictionary<string, Sprite>();
    public Sprite GetSprite(string spriteName)
    {
        // An unknown name throws KeyNotFoundException.
        return _cacheDictionary[spriteName];
    }

    void OnEnable()
    {
	    foreach (var sprite in Sprites) 
	    {
		    // When names are duplicated, the later sprite wins.
		    _cacheDictionary[sprite.name]=sprite;
	    }
    }
    [ContextMenu("Sort")]
    void SortCollection()
    {
        Sprites.Sort((x,y)=>x.name.CompareTo(y.name));
    }
}
