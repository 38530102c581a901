// Stand-in for UnityEngine.WaitForFixedUpdate: with no physics step, it resumes on the next frame.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
