/*
 * Assigns atlas sprites to a map object's renderers and picks the "Nice" or "Messy" atlas group by
 * whether the parent map area is unlocked. PreProcess destroys inactive or sprite-less child
 * renderers and caches the rest along with the parent area. At Start, each cached renderer gets
 * the path at its own index in spritePaths, and OnDestroy releases those atlas references. Both
 * steps do nothing when spritePaths is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class NonItemSpriteVisual : MonoBehaviour
{
    [Inject] private AtlasManager atlasManager;
    
    public MapAreaComponent Area => _area;
    [SerializeField] MapAreaComponent _area;
    [SerializeField] private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// Paired by index with spriteRenderers, so it needs at least as many entries as there are
    /// renderers.
    /// </summary>
    public List<string> spritePaths = new List<string>();
    
    #region Methods
    

    /// <summary>
    /// DestroyImmediate removes the SpriteRenderer components, not their GameObjects, and the
    /// remaining renderers are then cached in hierarchy order.
    /// </summary>
    public void PreProcess()
    {
        gameObject.GetComponentsInChildren<SpriteRenderer>(true).Where(r => !r.gameObject.activeInHierarchy || r.sprite == null).ForEach(DestroyImmediate);
        spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true).ToList();
        _area = GetComponentInParent<MapAreaComponent>();
    }

    void Start()
    {
        LoadAsset();
    }

    void OnDestroy()
    {
        UnloadAssets();
    }

    /// <summary>
    /// The group is read once per renderer at Start, so a later unlock does not switch sprites
    /// already set.
    /// </summary>
    private void LoadAsset()
    {
        if(spritePaths.Count > 0)
        {
            var index = 0;
            foreach (var spriteRenderer in spriteRenderers)
            {
                atlasManager.SetSprite(spriteRenderer, new AtlasManager.SpritePath(){
                    atlasGroup = Area.IsUnlocked ? "Nice" : "Messy", 
                    spritePath = spritePaths[index]});
                index++;
            }
        }
    }

    private void UnloadAssets()
    {
        if (spritePaths.Count > 0)
        {

            foreach (var spriteRenderer in spriteRenderers)
            {
                atlasManager.ReleaseReference(spriteRenderer);
            }
        }
    }
    
    public List<SpriteRenderer> SpriteRenderers => spriteRenderers;
    public GameObject GameObject => this.gameObject;
    

    #endregion
    
    public List<SpriteRenderer> GetRenderers()
    {
        return spriteRenderers;
    }
    
    
}
