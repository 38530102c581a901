// Stand-in for UnityEngine.Input: there is no keyboard or mouse, so no key is ever pressed. A tap on the touch screen comes
// from the host (Engine.Tap) and counts as the mouse's left button in the frame after it, as Unity's touch-to-mouse simulation does.
namespace UnityEngine
{
    public static class Input
    {
        private static int _tapFrame = -1;

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool anyKeyDown { get { return false; } }
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == _tapFrame; }

        internal static void Tap(Vector3 position)
        {
            mousePosition = position;
            _tapFrame = Time.frameCount + 1;
        }
    }
}
