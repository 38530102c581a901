using System.Collections.Generic;
using com.calnero.core.assetloader;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;

/// <summary>
/// Sets renderers' sprites from sprite atlases kept in bundles, counting the renderers that use
/// each atlas so an atlas is let go once the last one releases it.
/// </summary>
public class AtlasManager : MonoBehaviour
{
    /// <summary>
    /// A sprite in an atlas: spritePath is "&lt;bundle&gt;/&lt;sprite&gt;" and atlasGroup names the
    /// atlas in that bundle.
    /// </summary>
    public class SpritePath
    {
        public string atlasGroup;
        public string spritePath;
    }

    [Inject] private IAssetLoader _assetLoader;

    private readonly Dictionary<string, SpriteAtlas> _atlases = new Dictionary<string, SpriteAtlas>();
    private readonly Dictionary<string, int> _references = new Dictionary<string, int>();
    private readonly Dictionary<SpriteRenderer, string> _rendererAtlases = new Dictionary<SpriteRenderer, string>();

    public void SetSprite(SpriteRenderer spriteRenderer, SpritePath path)
    {
        var separator = path.spritePath.LastIndexOf('/');
        var bundleName = path.spritePath.Substring(0, separator);
        var spriteName = path.spritePath.Substring(separator + 1);
        var atlasKey = bundleName + "/" + path.atlasGroup;

        ReleaseReference(spriteRenderer);
        _rendererAtlases[spriteRenderer] = atlasKey;
        _references[atlasKey] = _references.TryGetValue(atlasKey, out var count) ? count + 1 : 1;

        if (_atlases.TryGetValue(atlasKey, out var loadedAtlas))
        {
            spriteRenderer.sprite = loadedAtlas.GetSprite(spriteName);
            return;
        }

        _assetLoader.LoadAsset<SpriteAtlas>(bundleName, path.atlasGroup, atlas =>
        {
            // The renderer may have been released or given another sprite while the atlas loaded.
            if (atlas == null || !spriteRenderer || !_rendererAtlases.TryGetValue(spriteRenderer, out var key) || key != atlasKey)
                return;
            _atlases[atlasKey] = atlas;
            spriteRenderer.sprite = atlas.GetSprite(spriteName);
        });
    }

    public void ReleaseReference(SpriteRenderer spriteRenderer)
    {
        if (!_rendererAtlases.TryGetValue(spriteRenderer, out var atlasKey))
            return;

        _rendererAtlases.Remove(spriteRenderer);
        if (--_references[atlasKey] > 0)
            return;

        _references.Remove(atlasKey);
        if (_atlases.TryGetValue(atlasKey, out var atlas))
        {
            _atlases.Remove(atlasKey);
            Resources.UnloadAsset(atlas);
        }
    }
}
