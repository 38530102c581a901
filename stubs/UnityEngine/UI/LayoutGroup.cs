// Stand-in for UnityEngine.UI.LayoutGroup: keeps its values; no layout is run.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
