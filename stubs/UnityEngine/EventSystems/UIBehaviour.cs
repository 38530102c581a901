// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of UI components, which live on a RectTransform.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }
}
