/*
 * Has no arguments. Applying only tells the match-3 result tracker to switch to hard mode.
 */
using Zenject;
using com.calnero.managers.cheatManager;

public class CheatHardMode : BaseCheat
{
    [Inject] private Match3ResultTracker _match3ResultTracker;
    [Inject] private GameConfigurationManager _gameConfigurationManager;

    public override void Prepare()
    {
    }

    public override void ApplyCheat()
    {
        _match3ResultTracker.SetHardMode();
    }
}
