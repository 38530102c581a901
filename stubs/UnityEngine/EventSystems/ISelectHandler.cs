// Stand-in for UnityEngine.EventSystems.ISelectHandler: a tap on the object is this method being called.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
