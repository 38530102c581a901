using System.Collections;
using com.calnero.managers;
using Zendesk;
using Zenject;

/// <summary>
/// Asks the support desk how many of the player's requests have unread comments, and tells the
/// listeners when that count changes.
/// </summary>
public class ZendeskManager : ZenjectBaseManager<ZendeskManager>
{
    [Inject] private SignalBus _signalBus;

    public int UpdateCount { get; private set; }

    protected override bool IsUseAssetLoader => false;

    protected override IEnumerator InitializeManager()
    {
        RefreshUpdateCount();
        SetManagerReady();
        yield break;
    }

    /// <summary>Losing focus comes before the pause, so the count is current when the game pauses.</summary>
    private void OnApplicationFocus(bool focus)
    {
        if (IsReady())
            RefreshUpdateCount();
    }

    private void RefreshUpdateCount()
    {
        ZendeskSupport.GetUpdatesForDevice(count =>
        {
            if (count == UpdateCount)
                return;
            UpdateCount = count;
            _signalBus.Fire(new ZendeskCommentUpdatedSignal(count));
        });
    }
}
