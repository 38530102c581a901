// Stand-in for UnityEngine.Sprite: a named blank sprite with a size; missing art is a blank placeholder.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 100f, 100f);
        public float pixelsPerUnit { get; set; } = 100f;
        public Texture2D texture { get; set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }
}
