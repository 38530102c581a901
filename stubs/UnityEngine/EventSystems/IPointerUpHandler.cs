// Stand-in for UnityEngine.EventSystems.IPointerUpHandler: a tap on the object is this method being called.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
