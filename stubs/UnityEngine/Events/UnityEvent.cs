// Stand-in for UnityEngine.Events.UnityEvent: an event with no arguments.
namespace UnityEngine.Events
{
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction l in Listeners.ToArray()) l(); }
    }
}
