// Stand-in for UnityEngine.AsyncOperation: an operation that finishes on a later frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Finish() { isDone = true; }
    }
}
