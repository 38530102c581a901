// Stand-in for UnityEngine.RuntimeAnimatorController: a named controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
