// Stand-in for UnityEngine.GUIUtility: the clipboard is kept in memory.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
