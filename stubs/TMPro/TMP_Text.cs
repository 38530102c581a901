// Stand-in for TMPro.TMP_Text (TextMesh Pro): keeps its text, font and colour values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; }
        public float alpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize * 1.2f; } }

        public void SetText(string value) { text = value; }
    }
}
