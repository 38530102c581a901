using System;
using System.Collections.Generic;

/// <summary>
/// Holds the rewards that wait for a cutscene's collect-earnings step; CollectEarning gives them as
/// the earnings reach the top bar.
/// </summary>
public class AfterCutsceneRewardGiver
{
    public static readonly AfterCutsceneRewardGiver Instance = new AfterCutsceneRewardGiver();

    private readonly List<Action> _rewards = new List<Action>();

    public void GiveRewards()
    {
        var rewards = _rewards.ToArray();
        _rewards.Clear();
        foreach (var reward in rewards)
            reward();
    }
}
