// Stand-in for UnityEngine.Coroutine: a running routine with its stack of nested enumerators and what it waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        private object _wait;
        private int _frame;
        private float _until;
        private bool _endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            Stack.Push(routine);
        }

        internal void Stop() { Done = true; }

        internal void WaitFor(object wait, bool inEndOfFrame)
        {
            _wait = wait;
            _frame = Time.frameCount;
            _endOfFrame = wait is WaitForEndOfFrame;
            if (_endOfFrame && !inEndOfFrame) _frame--;
            if (wait is WaitForSeconds w) _until = Time.time + w.Seconds;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame != _endOfFrame || Time.frameCount <= _frame) return false;
            if (_wait is WaitForSeconds) return Time.time >= _until;
            if (_wait is Coroutine c) return c.Done;
            if (_wait is AsyncOperation op) return op.isDone;
            return true;
        }
    }
}
