// Stand-in for UnityEngine.TextGenerator: measures text with a fixed advance of half the font size per character.
namespace UnityEngine
{
    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float scale = settings.scaleFactor == 0f ? 1f : settings.scaleFactor;
            return (str ?? "").Length * settings.fontSize * 0.5f * scale;
        }

    }
}
