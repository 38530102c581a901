/*
 * Adds two test buttons: one forces a native crash through Crashlytics, and the other logs a
 * managed exception without throwing it. Applying does nothing.
 */
using com.calnero.managers.cheatManager;
using Fabric.Crashlytics;
using System;
using UnityEngine;

public class CheatCrash : BaseCheat
{
    public override void ApplyCheat()
    {
    }

    public override void Prepare()
    {
        CheatArgumentHelper.SetButtonArgument(this, "Native Exception", () => Crashlytics.Crash());
        CheatArgumentHelper.SetButtonArgument(this, "InGame Exception", () => Debug.LogException(new Exception("Test Exception")));
    }
}
