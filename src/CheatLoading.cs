/*
 * Adds a button that shows, in a popup, which manager MonoBehaviours are not ready yet.
 */
using com.calnero.managers.cheatManager;
using FluxCore;
using System.Linq;
using UnityEngine;
using Zenject;

public class CheatLoading : BaseCheat
{
    [Inject] private PopupManager _popupManager;

    public override void ApplyCheat()
    {
    }

    public override void Prepare()
    {
        CheatArgumentHelper.SetButtonArgument(this, "List Waiting Managers", OnListWaitingManagersClicked);
    }

    private void OnListWaitingManagersClicked()
    {
        // FindObjectsOfType returns only active loaded objects, so inactive managers are not
        // counted.
        var managers = FindObjectsOfType<MonoBehaviour>().Where(m => m is IManager).Cast<IManager>().ToList();
        var active = managers.Count(m => !m.IsReady()).ToString();
        var total = managers.Count.ToString();
        // The names of managers whose IsReady is false, one per line, form the popup body, and its
        // OK button does nothing.
        var names = string.Join("\n", managers.Where(m => !m.IsReady()).Select(m => m.GetType().Name).ToArray());

        var data = new ConfirmationPopupData("Managers", names, onOk: () => { });
        _popupManager.Show<ConfirmationPopup>(data);
    }
}
