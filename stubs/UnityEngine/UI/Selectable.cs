// Stand-in for UnityEngine.UI.Selectable: a UI control that can be made non-interactable.
namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual void Select() { }
    }
}
