using System.Collections;
using com.calnero.managers;
using Zenject;

/// <summary>
/// Holds the dialogs and plays one in a new dialog window, firing DialogSignal when it starts and
/// when it ends.
/// </summary>
public class DialogManager : ZenjectBaseManager<DialogManager>
{
    [Inject] private DialogWindow.Factory _dialogWindowFactory;
    [Inject] private SignalBus _signalBus;

    public DialogCollection Dialogs;

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<DialogCollection>("Dialogues", collection => { Dialogs = collection; });
        yield return WaitForAssets();
    }

    public void StartDialog(Dialog dialog)
    {
        _signalBus.Fire(new DialogSignal(true));
        _dialogWindowFactory.Create().Show(dialog, () => _signalBus.Fire(new DialogSignal(false)));
    }
}
