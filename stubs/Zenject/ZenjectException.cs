// Stand-in for Zenject's ZenjectException: thrown for binding and resolution errors (missing or ambiguous
// dependency, circular construction, undeclared signal).
using System;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }

        public ZenjectException(string message, Exception innerException) : base(message, innerException) { }
    }
}
