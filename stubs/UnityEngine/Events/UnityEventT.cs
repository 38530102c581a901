// Stand-in for UnityEngine.Events.UnityEvent<T0>: an event with one argument.
namespace UnityEngine.Events
{
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in Listeners.ToArray()) l(arg0); }
    }
}
