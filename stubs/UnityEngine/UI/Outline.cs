// Stand-in for UnityEngine.UI.Outline.
namespace UnityEngine.UI
{
    public class Outline : Shadow { }
}
