/*
 * Initializes only once RewardPackManager is ready, then compares the app version with the one
 * saved in PlayerPrefs. When they differ, it commits the UpdateReward pack's rewards and saves the
 * current version, so each version pays out at most once.
 */
using System.Collections;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using Zenject;

/// <summary>
/// Gives the "UpdateReward" pack once after the game was updated to a new version.
/// </summary>
public class UpdateRewardManager : ZenjectBaseManager<UpdateRewardManager>
{
    [Inject] private RewardPackManager _rewardPackManager;
    [Inject] private ExchangeManager _exchangeManager;

    private const string VersionKey = "UpdateReward.Version";

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _rewardPackManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        var lastVersion = PlayerPrefs.GetString(VersionKey);
        if (lastVersion != Application.version)
        {
            var rewardPack = _rewardPackManager.Get("UpdateReward");
            // PlayerPrefs gives an empty string when the key was never written, so the first run
            // gives no reward. A missing pack is skipped, but the version is saved either way.
            if (lastVersion != string.Empty && rewardPack != null)
                _exchangeManager.CommitExchanges(rewardPack.Rewards);
            PlayerPrefs.SetString(VersionKey, Application.version);
        }
        SetManagerReady();
        yield break;
    }
}
