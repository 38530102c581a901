// Stand-in for TMPro.TextMeshPro (TextMesh Pro world text).
namespace TMPro
{
    public class TextMeshPro : TMP_Text { }
}
