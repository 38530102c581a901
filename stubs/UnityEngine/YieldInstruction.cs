// Stand-in for UnityEngine.YieldInstruction: the base of what a coroutine may wait on.
namespace UnityEngine
{
    public class YieldInstruction { }
}
