// Stand-in for Fabric.Crashlytics (crash reports): no report is sent; Crash raises an exception, as a test crash.
// Log lines and recorded exceptions are kept in memory, as the reports the SDK would upload.
using System;
using System.Collections.Generic;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        private static readonly List<string> Reports = new List<string>();

        public static void Crash() { throw new InvalidOperationException("Crashlytics test crash"); }

        public static void Log(string message) { Reports.Add(message); }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Reports.Add(name + ": " + reason + (string.IsNullOrEmpty(stackTraceString) ? string.Empty : "\n" + stackTraceString));
        }
    }
}
