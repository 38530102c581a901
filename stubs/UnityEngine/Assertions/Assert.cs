// Stand-in for UnityEngine.Assertions.Assert: a failed assertion is logged, or thrown when raiseExceptions is set.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions { get; set; }

        /// <summary>
        /// Failures are logged with Debug.LogError, while Unity logs them as LogType.Assert
        /// messages.
        /// </summary>
        private static void Fail(string message)
        {
            if (raiseExceptions) throw new AssertionException(message);
            Debug.LogError("Assertion failed: " + message);
        }

        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail(message ?? "Value was False"); }
        public static void IsNull(object value, string message = null) { if (!(value == null || value is Object o && !o)) Fail(message ?? "Value was not Null"); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail(message ?? ("Expected " + expected + " but was " + actual)); }
    }
}
