// Stand-in for UnityEngine.U2D.SpriteAtlas: its art is not written, so each sprite asked for by name is a blank one, kept.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();


        public Sprite GetSprite(string name)
        {
            if (!_sprites.TryGetValue(name, out var sprite)) _sprites[name] = sprite = new Sprite { name = name };
            return sprite;
        }
    }
}
