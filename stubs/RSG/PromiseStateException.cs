// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
using System;

namespace RSG
{
    // Thrown when a promise that has already settled is resolved or rejected again.
    public class PromiseStateException : InvalidOperationException
    {
        public PromiseStateException(string message) : base(message) { }
    }
}
