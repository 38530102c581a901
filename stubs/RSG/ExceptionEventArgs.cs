// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;

namespace RSG
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }
    }
}
