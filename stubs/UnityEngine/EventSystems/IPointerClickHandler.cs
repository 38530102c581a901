// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: a tap on the object is this method being called.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
