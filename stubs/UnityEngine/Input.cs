// Stand-in for UnityEngine.Input: there is no keyboard, mouse or touch screen, so nothing is ever pressed.
namespace UnityEngine
{
    public static class Input
    {
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool anyKeyDown { get { return false; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
    }
}
