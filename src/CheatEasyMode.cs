/*
 * Pushes the match-3 tracker into easy mode by adding the configured number of tries and passing
 * an easy mode time set back from server time.
 */
using Zenject;
using com.calnero.managers.cheatManager;
using FluxCore.Adaptors;

public class CheatEasyMode : BaseCheat
{
    [Inject] private Match3ResultTracker _match3ResultTracker;
    [Inject] private GameConfigurationManager _gameConfigurationManager;

    public override void Prepare()
    {
    }

    public override void ApplyCheat()
    {
        var minTryCount = _gameConfigurationManager.GetIntConfiguration("EasyMode.minTryCount", 20);
        var lastWinMargin = _gameConfigurationManager.GetIntConfiguration("EasyMode.lastWinMargin", 259200);
        for (int i = 0; i < minTryCount; i++)
        {
            _match3ResultTracker.IncreaseTryCount();
        }
        // With the default margin of 259200 and a server time of 1000000, SetEasyMode gets 740790,
        // which is ten seconds further back than the margin alone.
        _match3ResultTracker.SetEasyMode((int)Timestamp.GetServerTimeInSeconds() - lastWinMargin - 10);
    }
}
