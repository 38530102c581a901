// Stand-in for UnityEngine.SpriteMask: keeps its sprite.
namespace UnityEngine
{
    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
