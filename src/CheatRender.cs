using com.calnero.managers.cheatManager;
using UnityEngine;
using Zenject;

public class CheatRender : BaseCheat {
    [Inject] PopupManager _popupManager;

    public override void ApplyCheat() {
        bool enableAreas = CheatArgumentHelper.GetBoolArgument(this, "EnableAreas").Value;

        // FindObjectsOfTypeAll also returns inactive objects, so areas hidden earlier can be shown
        // again.
        Object[] objects = Resources.FindObjectsOfTypeAll(typeof(MapAreaComponent));

        foreach (MapAreaComponent obj in objects) {
            obj.gameObject.SetActive(enableAreas);
        }
    }

    public override void Prepare() {
        CheatArgumentHelper.SetBoolArgument(this, "EnableAreas", true);
    }
}
