// Stand-in for UnityEngine.Assertions.AssertionException: what a failed assertion throws when asked to.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }
}
