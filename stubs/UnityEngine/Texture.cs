// Stand-in for UnityEngine.Texture: a blank texture with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
    }
}
