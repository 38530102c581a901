// Stand-in for UnityEngine.UI.LayoutElement: keeps its layout sizes.
namespace UnityEngine.UI
{
    public class LayoutElement : EventSystems.UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }
}
