// Stand-in for UnityEngine.UI.Shadow: keeps its colour.
namespace UnityEngine.UI
{
    public class Shadow : EventSystems.UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
