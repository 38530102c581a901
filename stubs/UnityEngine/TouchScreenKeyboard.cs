// Stand-in for UnityEngine.TouchScreenKeyboard: there is no on-screen keyboard.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
    }
}
