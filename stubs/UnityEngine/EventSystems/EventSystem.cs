// Stand-in for UnityEngine.EventSystems.EventSystem: keeps the selected object; with no pointer, nothing is under it.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public bool IsPointerOverGameObject() { return false; }

        private void OnEnable() { if (current == null) current = this; }
        private void OnDisable() { if (current == this) current = null; }
    }
}
