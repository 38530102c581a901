/*
 * When applied, unloads unused Unity assets and then forces a .NET garbage collection. Preparing
 * sets nothing.
 */
using com.calnero.managers.cheatManager;
using System;
using UnityEngine;

public class CheatGarbageCollect : BaseCheat
{
    public override void ApplyCheat()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public override void Prepare()
    {
    }
}
