// Stand-in for UnityEngine.EventSystems.IPointerDownHandler: a tap on the object is this method being called.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
