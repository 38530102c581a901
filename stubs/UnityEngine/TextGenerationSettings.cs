// Stand-in for UnityEngine.TextGenerationSettings: the values a text measurement uses.
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public Vector2 generationExtents;
        public float scaleFactor;
    }
}
