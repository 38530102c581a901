// Stand-in for Fabric.Crashlytics (crash reports): no report is sent; Crash raises an exception, as a test crash.
using System;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Crash() { throw new InvalidOperationException("Crashlytics test crash"); }
    }
}
