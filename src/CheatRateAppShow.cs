/*
 * Cheat that calls RequestTrigger(true) on the injected RateAppManager; Prepare sets up nothing.
 */
using com.calnero.managers.cheatManager;
using com.calnero.RateApp;
using Zenject;

public class CheatRateAppShow : BaseCheat {
    [Inject] RateAppManager _rateAppManager;

    public override void ApplyCheat() {
        _rateAppManager.RequestTrigger(true);
    }

    public override void Prepare() {}
}
