/*
 * Cheat that shows or hides every MapAreaComponent's GameObject based on the "EnableAreas"
 * argument, which Prepare defaults to true.
 */
using com.calnero.managers.cheatManager;
using UnityEngine;
using Zenject;

public class CheatRender : BaseCheat {
    [Inject] PopupManager _popupManager;

    public override void ApplyCheat() {
        bool enableAreas = CheatArgumentHelper.GetBoolArgument(this, "EnableAreas").Value;

        // FindObjectsOfTypeAll also returns inactive objects, so areas hidden earlier can be found
        // and shown again.
        Object[] areas = Resources.FindObjectsOfTypeAll(typeof(MapAreaComponent));

        foreach (MapAreaComponent area in areas) {
            area.gameObject.SetActive(enableAreas);
        }
    }

    public override void Prepare() {
        CheatArgumentHelper.SetBoolArgument(this, "EnableAreas", true);
    }
}
