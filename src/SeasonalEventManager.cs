using com.calnero.managers;
using FluxCore.Adaptors;
using Zenject;

/// <summary>
/// Tells whether a seasonal event (Christmas, Valentine) runs now. Each runs between the server
/// times, in seconds since 1970, configured as "SeasonalEvent.&lt;Type&gt;.Start" and ".End".
/// </summary>
public class SeasonalEventManager : ZenjectBaseManager<SeasonalEventManager>
{
    [Inject] private GameConfigurationManager _configurationManager;

    protected override bool IsUseAssetLoader => false;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _configurationManager.IsReady();
    }

    public bool IsEventActive(SeasonalEventType type)
    {
        var now = Timestamp.GetServerTimeInSeconds();
        return _configurationManager.GetIntConfiguration("SeasonalEvent." + type + ".Start") <= now
               && now < _configurationManager.GetIntConfiguration("SeasonalEvent." + type + ".End");
    }
}
