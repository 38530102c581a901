// Stand-in for UnityEngine.EventSystems.PointerEventData: where a tap happened and on what.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }
}
