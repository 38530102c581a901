// Stand-in for TMPro.TMP_FontAsset: a named font asset.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.ScriptableObject
    {
        public UnityEngine.Material material { get; set; }
    }
}
