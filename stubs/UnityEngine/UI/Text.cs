// Stand-in for UnityEngine.UI.Text: keeps its text and font values.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float preferredWidth { get { return cachedTextGenerator.GetPreferredWidth(text, GetGenerationSettings(rectTransform.rect.size)); } }
        /// <summary>
        /// This stub returns a fixed estimate from the font size, while Unity's Text measures the
        /// height of the generated text.
        /// </summary>
        public float preferredHeight { get { return fontSize * 1.2f; } }
        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { font = font, fontSize = fontSize, generationExtents = extents, scaleFactor = 1f };
        }
    }
}
